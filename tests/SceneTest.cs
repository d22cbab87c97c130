using FMODUnity;
using UnityEngine;
using Xunit;

// The scene and the FMOD log are static, as in the engine: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts with an empty scene and an empty FMOD log.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        PlayerLoop.Reset();
        RuntimeManager.Events.Clear();
    }
}
