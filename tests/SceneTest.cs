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
        return new[] { new AudioClip("Clip", 1) };
    }

    /// <summary>A static box collider, such as a floor or a wall.</summary>
    protected static GameObject Block(string name, Vector3 position, Vector3 size)
    {
        GameObject go = Spawn(name, position);
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    /// <summary>A placeholder room or wall prefab: a plain object with a collider, its pivot at a corner.</summary>
    protected static GameObject[] Piece(string name)
    {
        GameObject go = new GameObject(name);
        BoxCollider floor = go.AddComponent<BoxCollider>();
        floor.size = new Vector3(16, 0.2f, 16);
        floor.center = new Vector3(8, 0, 8);
        Host.MarkPrefab(go);
        return new[] { go };
    }

    /// <summary>A GameManager at the difficulty and a LevelGenerator with placeholder prefabs.</summary>
    protected static LevelGenerator Tower(int difficulty, int seed)
    {
        GameManager gm = Spawn("GameManager", Vector3.zero).AddComponent<GameManager>();
        gm.difficultyLevel_Current = difficulty;
        LevelGenerator generator = Spawn("LevelGenerator", Vector3.zero).AddComponent<LevelGenerator>();
        generator.gm = gm;
        generator.seed = seed;
        generator.rooms_Starter = Piece("Room_Starter");
        generator.rooms_Normal = Piece("Room_Normal");
        generator.rooms_JoinedBelow = Piece("Room_JoinedBelow");
        generator.goalRooms = Piece("Room_Goal");
        generator.walls_North = Piece("Wall_North");
        generator.walls_South = Piece("Wall_South");
        generator.walls_West = Piece("Wall_West");
        generator.walls_East = Piece("Wall_East");
        generator.walls_Fences_North = Piece("Fence_North");
        generator.walls_Fences_South = Piece("Fence_South");
        generator.walls_Fences_West = Piece("Fence_West");
        generator.walls_Fences_East = Piece("Fence_East");
        return generator;
    }

    /// <summary>"LightMeter", which the enemies read; its render texture is black until a test lights it.</summary>
    protected static LightMeter LightMeterObject()
    {
        LightMeter meter = Spawn("LightMeter", new Vector3(0, -100, 0)).AddComponent<LightMeter>();
        meter.renderTex = new RenderTexture(2, 2, 24);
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
