/*
 * Checks that RopeTether keeps an Obi rope's rest length equal to the distance between its two
 * objects and places and attaches each end on its object.
 */
using Obi;
using UnityEngine;
using Xunit;
using ZenteMex;
using static Arena;

public class RopeTests : SceneTest
{
    [Fact]
    public void EachPhysicsStepTheRopeLengthBecomesTheDistanceBetweenTheTargets()
    {
        GameObject start = Make("Start", Vector3.zero), end = Make("End", new Vector3(3, 4, 0));
        ObiRope rope = Rope(Vector3.zero, start, end).rope;
        Run(1);
        // Ends at the origin and at (3, 4, 0) give 5; moving the end to (6, 8, 0) doubles it to
        // 10.
        Assert.Equal(5, rope.restLength, 4);
        end.transform.position = new Vector3(6, 8, 0);
        Run(1);
        Assert.Equal(10, rope.restLength, 4);
    }

    [Fact]
    public void EachRopeEndIsTeleportedOntoItsObjectInSolverSpaceAndAttachedAndNullReleasesIt()
    {
        GameObject start = Make("Start", new Vector3(2, 0, 0)), end = Make("End", new Vector3(5, 0, 0));
        RopeTether tether = Rope(new Vector3(1, 0, 0), start, end);
        Run(1);
        // With the rope at x 1, objects at x 2 and 5 read as particle x 1 and 4; clearing StartObj
        // drops the attachment at once, without a run.
        Assert.Equal((1f, 4f), (tether.rope.positions[0].x, tether.rope.positions[9].x));
        Assert.Same(start.transform, tether.startAttachment.target);
        Assert.Same(end.transform, tether.endAttachment.target);
        tether.StartObj = null;
        Assert.Null(tether.startAttachment.target);
        Assert.Equal(1f, tether.rope.positions[0].x);
    }
}
