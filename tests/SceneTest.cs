using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts with an empty scene at time 0, and fails if a script threw (the stand-in,
/// like Unity, logs an exception in a script to the error output and goes on).</summary>
public abstract class SceneTest : System.IDisposable
{
    readonly System.IO.StringWriter errors = new System.IO.StringWriter();

    protected SceneTest()
    {
        Host.Reset();
        System.Console.SetError(errors);
    }

    public void Dispose()
    {
        Assert.Equal("", errors.ToString());
    }

    /// <summary>A new object at a position, the way a scene would hold it.</summary>
    protected static GameObject Spawn(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        return go;
    }

    /// <summary>Runs frames until done, at most 30 seconds.</summary>
    protected static void RunUntil(System.Func<bool> done)
    {
        for (int i = 0; i < 1800 && !done(); i++) Host.Step(1f / 60);
    }

    /// <summary>A static box collider, such as a floor or a wall.</summary>
    protected static GameObject Block(string name, Vector3 position, Vector3 size)
    {
        GameObject go = Spawn(name, position);
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    /// <summary>A flying bullet, named as its spawner names it.</summary>
    protected static BulletBehaviour Bullet(string name, Vector3 position, Vector3 velocity)
    {
        GameObject go = Spawn(name, position);
        go.AddComponent<SphereCollider>().radius = 0.1f;
        Rigidbody rb = go.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.velocity = velocity;
        go.AddComponent<TrailRenderer>();
        go.AddComponent<ParticleSystem>();
        BulletBehaviour bullet = go.AddComponent<BulletBehaviour>();
        bullet.audSrc_LaunchSound = go.AddComponent<AudioSource>();
        bullet.rb = rb;
        bullet.ricochet = ExampleScene.Placeholder("Ricochet");
        return bullet;
    }

    /// <summary>Walkable ground: a nav area box centred on the origin.</summary>
    protected static void NavArea(Vector3 size)
    {
        Spawn("NavArea", Vector3.zero).AddComponent<LocalNavMeshBuilder>().m_Size = size;
    }
}
