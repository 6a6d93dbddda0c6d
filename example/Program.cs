using System;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Does the host's part that Unity would do: builds a scene in code, the way a Unity scene would hold
/// it, with placeholder art (plain objects with colliders, no meshes), then runs its frames.
/// Usage: dotnet run --project example -- [difficulty 0-2] [seed]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int difficulty = args.Length > 0 ? int.Parse(args[0]) : 0;
        int seed = args.Length > 1 ? int.Parse(args[1]) : 12;
        CharacterAIGuard guard = ExampleScene.Build(difficulty, seed);

        Host.Step(1f / 60);
        LevelGenerator generator = GameObject.Find("LevelGenerator").GetComponent<LevelGenerator>();
        Transform rooms = GameObject.Find("LevelObjectsFolder").transform;
        int roomsBuilt = 0;
        for (int i = 0; i < rooms.childCount; i++)
        {
            if (rooms.GetChild(i).name.StartsWith("Room")) roomsBuilt++;
        }
        LocalNavMeshBuilder navArea = GameObject.Find("NavAreaObject").GetComponent<LocalNavMeshBuilder>();
        Console.WriteLine("Tower: {0} floors, {1} rooms built, nav area size {2} centre {3}",
            generator.numFloorsToBuild, roomsBuilt, navArea.m_Size, navArea.transform.position);

        for (int second = 1; second <= 10; second++)
        {
            Host.Run(second == 1 ? 1 - 1f / 60 : 1);
            Console.WriteLine("{0,2} s: guard at {1}, chasing {2}, {3:F2} from the player, {4} hit points",
                second, guard.transform.position, guard.isChasingPlayer, guard.distanceToPlayer, guard.hitPoints);
        }
    }
}

/// <summary>The scene's parts, as a Unity scene would hold them.</summary>
public static class ExampleScene
{
    public static AudioClip[] Clips()
    {
        return new[] { new AudioClip("Placeholder", 1) };
    }

    /// <summary>A placeholder prefab: a plain object with a trigger collider and a rigidbody.</summary>
    public static GameObject Placeholder(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<SphereCollider>().isTrigger = true;
        prefab.AddComponent<Rigidbody>().useGravity = false;
        Host.MarkPrefab(prefab);
        return prefab;
    }

    /// <summary>A placeholder room or wall prefab: a 16 x 16 slab, its pivot at a corner.</summary>
    static GameObject[] Piece(string name)
    {
        GameObject prefab = new GameObject(name);
        BoxCollider slab = prefab.AddComponent<BoxCollider>();
        slab.size = new Vector3(16, 0.2f, 16);
        slab.center = new Vector3(8, 0, 8);
        Host.MarkPrefab(prefab);
        return new[] { prefab };
    }

    static GameObject Scene()
    {
        return GameObject.Find("GAMEPLAY_SCENE") ?? new GameObject("GAMEPLAY_SCENE");
    }

    /// <summary>A GameManager and a LevelGenerator under GAMEPLAY_SCENE; the tower is built in Start.</summary>
    public static LevelGenerator Tower(int difficulty, int seed)
    {
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.transform.parent = Scene().transform;
        gm.difficultyLevel_Current = difficulty;
        LevelGenerator generator = new GameObject("LevelGenerator").AddComponent<LevelGenerator>();
        generator.transform.parent = Scene().transform;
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

    /// <summary>"LightMeter" over a 2x2 render texture of one grey.</summary>
    public static LightMeter LightMeterObject(float grey)
    {
        LightMeter meter = new GameObject("LightMeter").AddComponent<LightMeter>();
        meter.renderTex = new RenderTexture(2, 2, 24);
        for (int i = 0; i < meter.renderTex.pixels.Length; i++) meter.renderTex.pixels[i] = new Color(grey, grey, grey);
        return meter;
    }

    /// <summary>"PlayerCharacter", tagged Player, with a smaller "PlayerDetectionCollider" inside it.</summary>
    public static GameObject Player(Vector3 position)
    {
        GameObject player = new GameObject("PlayerCharacter");
        player.tag = "Player";
        player.transform.position = position;
        player.AddComponent<CapsuleCollider>();
        GameObject detection = new GameObject("PlayerDetectionCollider");
        detection.AddComponent<SphereCollider>().radius = 0.3f;
        detection.transform.parent = player.transform;
        detection.transform.localPosition = Vector3.zero;
        return player;
    }

    /// <summary>A guard under GAMEPLAY_SCENE, with one placeholder clip in each clip array.</summary>
    public static CharacterAIGuard Guard(Vector3 position)
    {
        GameObject go = new GameObject("Guard");
        go.transform.position = position;
        go.transform.parent = Scene().transform;
        go.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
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
        guard.rangedAttack = Clips();
        guard.rangedAttackTaunt = Clips();
        guard.patrolGrunt = Clips();
        guard.bloodSplatParticles = Placeholder("BloodSplat");
        guard.ragdollObject = Placeholder("Ragdoll");
        guard.kamikazeExplosion = Placeholder("KamikazeExplosion");
        return guard;
    }

    /// <summary>PatrolPoint-tagged points, each linked to the next and the last to the first.</summary>
    public static GameObject[] Route(params Vector3[] positions)
    {
        GameObject[] points = new GameObject[positions.Length];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new GameObject("PatrolPoint" + i);
            points[i].tag = "PatrolPoint";
            points[i].transform.position = positions[i];
            points[i].AddComponent<PatrolPoint>();
        }
        for (int i = 0; i < points.Length; i++) points[i].GetComponent<PatrolPoint>().nextWaypoint = points[(i + 1) % points.Length];
        return points;
    }

    /// <summary>The whole scene: the tower, the light meter, the player in the starter room and a guard
    /// with a melee hitbox and an audio filter, patrolling three points on floor 0.</summary>
    public static CharacterAIGuard Build(int difficulty, int seed)
    {
        Tower(difficulty, seed);
        LightMeterObject(0.5f);
        Player(new Vector3(8, 1, 8));
        CharacterAIGuard guard = Guard(new Vector3(24, 0, 8));
        guard.gameObject.AddComponent<AudioLowPassFilter>();
        guard.gameObject.AddComponent<CustomAudioFilter>();
        GameObject hitbox = new GameObject("MeleeHitbox");
        hitbox.transform.parent = guard.transform;
        hitbox.transform.localPosition = new Vector3(0, 1, 1);
        BoxCollider hitboxCollider = hitbox.AddComponent<BoxCollider>();
        hitboxCollider.isTrigger = true;
        hitboxCollider.enabled = false;
        guard.hasMeleeAttack = true;
        guard.meleeAttackHitbox = hitboxCollider;
        guard.doesPatrol = true;
        guard.nextWaypoint = Route(new Vector3(24, 0, 8), new Vector3(24, 0, 24), new Vector3(8, 0, 24))[0];
        return guard;
    }
}
