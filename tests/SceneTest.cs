using UnityEngine;
using UnityEngine.AI;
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

    /// <summary>A plain object marked as a prefab, with a collider and a rigidbody.</summary>
    protected static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<SphereCollider>().isTrigger = true;
        go.AddComponent<Rigidbody>().useGravity = false;
        Host.MarkPrefab(go);
        return go;
    }

    protected static AudioClip[] Clips()
    {
        return new[] { new AudioClip() };
    }

    /// <summary>A static box collider, such as a floor or a wall.</summary>
    protected static GameObject Block(string name, Vector3 position, Vector3 size)
    {
        GameObject go = Spawn(name, position);
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    /// <summary>"LightMeter", which the enemies read; its render texture is black until a test lights it.</summary>
    protected static LightMeter LightMeterObject()
    {
        LightMeter meter = Spawn("LightMeter", new Vector3(0, -100, 0)).AddComponent<LightMeter>();
        meter.renderTex = new RenderTexture();
        return meter;
    }

    /// <summary>"PlayerCharacter", tagged Player, with its detection collider as a child.</summary>
    protected static GameObject Player(Vector3 position)
    {
        GameObject player = Spawn("PlayerCharacter", position);
        player.tag = "Player";
        player.AddComponent<CapsuleCollider>();
        GameObject detection = Spawn("PlayerDetectionCollider", position);
        detection.AddComponent<SphereCollider>().isTrigger = true;
        detection.transform.parent = player.transform;
        return player;
    }

    /// <summary>A guard under GAMEPLAY_SCENE, with one clip in each clip array.</summary>
    protected static CharacterAIGuard Guard(Vector3 position)
    {
        GameObject scene = GameObject.Find("GAMEPLAY_SCENE") ?? new GameObject("GAMEPLAY_SCENE");
        GameObject go = Spawn("Guard", position);
        go.transform.parent = scene.transform;
        CapsuleCollider body = go.AddComponent<CapsuleCollider>();
        body.center = new Vector3(0, 1, 0);
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        CharacterAIGuard guard = go.AddComponent<CharacterAIGuard>();
        guard.idle = Clips();
        guard.sight = Clips();
        guard.giveUpSearch = Clips();
        guard.hurt = Clips();
        guard.meleeAttack = Clips();
        guard.meleeSwoosh = Clips();
        guard.rangedAttackTaunt = Clips();
        guard.patrolGrunt = Clips();
        guard.bloodSplatParticles = Prefab("BloodSplat");
        guard.ragdollObject = Prefab("Ragdoll");
        guard.kamikazeExplosion = Prefab("KamikazeExplosion");
        return guard;
    }
}
