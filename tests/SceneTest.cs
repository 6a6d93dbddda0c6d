using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts with an empty scene at time 0.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Reset();
    }

    /// <summary>A new object at a position, the way a scene would hold it.</summary>
    protected static GameObject Spawn(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        return go;
    }
}
