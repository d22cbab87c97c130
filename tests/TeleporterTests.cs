/*
 * Checks teleporter pairs: linking and colouring on the first run, sending a player from one end
 * to the other, and which objects stay in place. Each test builds a pair with the Arena helpers,
 * moves characters onto an end and reads positions and the FMOD log.
 */
using CharacterWuseling;
using FMODUnity;
using MoreMountains.TopDownEngine;
using ShoutcasterManager;
using UnityEngine;
using WuselTeleporter;
using Xunit;
using static Arena;

public class TeleporterTests : SceneTest
{
    [Fact]
    public void APairsTeleportersAreLinkedAndTakeItsColourShownByTheirParticlesUnlessInvisible()
    {
        TeleporterPair pair = Teleporters(new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Color(0, 1, 0));
        pair.firstTeleporter.color = new Color(1, 0, 0);
        // The first end is given red, which the pair's green replaces, and the second is made
        // invisible through its serialized field.
        PlayerLoop.SetSerializedField(pair.secondTeleporter, "isInvisible", true);
        Run(1);
        Assert.Same(pair.secondTeleporter, pair.firstTeleporter.pairedTeleporter);
        Assert.Same(pair.firstTeleporter, pair.secondTeleporter.pairedTeleporter);
        Assert.Equal(new Color(0, 1, 0), pair.secondTeleporter.color);
        Assert.Equal(new Color(0, 1, 0), pair.firstTeleporter.GetComponent<ParticleSystem>().main.startColor);
        // The invisible end's particles start fully transparent.
        Assert.Equal(new Color(0, 0, 0, 0), pair.secondTeleporter.GetComponent<ParticleSystem>().main.startColor);
    }

    [Fact]
    public void APlayerEnteringOneEndAppearsAtTheOtherWithAnImpactAndIsNotSentBack()
    {
        Ground();
        TeleporterPair pair = Teleporters(new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Color(0, 1, 0));
        pair.firstTeleporter.impactDirectionX = 1;
        WuselingCharacter red = Player("Red", new Color(1, 0, 0), PlayerColors.Red, new Vector3(-5, 0, 0));
        Run(1);
        red.transform.position = Vector3.zero;
        // The player lands at x 10.2, z 0.5, just past the arrival end, and only one teleport
        // sound is logged, so it was not sent back.
        Run(6);
        Assert.Equal((10.2f, 0.5f), (red.transform.position.x, red.transform.position.z));
        Assert.Single(RuntimeManager.Events, e => e.Path == "event:/Teleport");
    }

    [Fact]
    public void APlayerCanGoAgainOnceItHasLeftTheArrivalEndButOtherCharactersObjectsAndAnUnpairedEndKeepTheirPlace()
    {
        Ground();
        TeleporterPair pair = Teleporters(new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Color(0, 1, 0));
        WuselingCharacter red = Player("Red", new Color(1, 0, 0), PlayerColors.Red, new Vector3(-5, 0, 0));
        WuselingCharacter bot = Player("Bot", new Color(1, 1, 1), PlayerColors.Yellow, new Vector3(-5, 0, 5));
        bot.CharacterType = Character.CharacterTypes.AI;
        Run(1);
        // The player enters the first end, walks off to x 5, then steps onto the second end and is
        // sent back to x 0, z 0.5.
        foreach (Vector3 position in new[] { Vector3.zero, new Vector3(5, 0, 0), new Vector3(10, 0, 0) })
        {
            red.transform.position = position;
            Run(2);
        }
        Assert.Equal((0f, 0.5f), (red.transform.position.x, red.transform.position.z));
        // An AI-controlled character on a paired end stays where it is.
        bot.transform.position = new Vector3(10, 0, 0);
        Run(2);
        Assert.Equal((10f, 0f), (bot.transform.position.x, bot.transform.position.z));
        GameObject crate = Make("Crate", new Vector3(10, 0, 0));
        Sphere(crate, 0.5f);
        Teleporter("Unpaired", new Vector3(0, 0, 20));
        red.transform.position = new Vector3(0, 0, 20);
        Run(2);
        // A plain crate on a paired end and a player on a teleporter with no pair both keep their
        // positions.
        Assert.Equal((10f, 0f, 0f, 20f), (crate.transform.position.x, crate.transform.position.z, red.transform.position.x, red.transform.position.z));
        red.transform.position = new Vector3(0, 0, 30);
        Run(1);
    }
}
