/*
 * Tests AI_Flyer above a floor, with the player 40 m away and the light meter at a chosen level.
 * Flyer gives the flyer a collider, a Rigidbody, an Animator, an AudioSource, its clip sets and a
 * ragdoll placeholder, and turns off waiting at patrol points. WaypointOtherThan steps the clock
 * until the flyer picks a new waypoint. The tests cover patrol waypoints, staying inside a closed
 * room, hover height, death by a kamikaze blast into a ragdoll, chasing and firing, and damage
 * from explosions and bullets.
 */
using UnityEngine;
using Xunit;

public class FlyerTests : SceneTest
{
    /// <summary>
    /// light defaults to 0, a dark meter; only the chase test raises it to 0.5.
    /// </summary>
    static AI_Flyer Flyer(Vector3 position, float light = 0)
    {
        ExampleScene.LightMeterObject(light);
        // Larger than the body here, so that the flyer's line of sight meets it first.
        ExampleScene.Player(new Vector3(0, 1, -40)).GetComponentInChildren<SphereCollider>().radius = 1.2f;
        Block("Floor", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        GameObject go = Spawn("Flyer", position);
        go.AddComponent<SphereCollider>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        AI_Flyer flyer = go.AddComponent<AI_Flyer>();
        flyer.idle = ExampleScene.Clips();
        flyer.sight = ExampleScene.Clips();
        flyer.giveUpSearch = ExampleScene.Clips();
        flyer.hurt = ExampleScene.Clips();
        flyer.rangedAttackTaunt = ExampleScene.Clips();
        flyer.patrolGrunt = ExampleScene.Clips();
        flyer.ragdollObject = ExampleScene.Placeholder("Ragdoll");
        flyer.waitAtPatrolPoints = false;
        return flyer;
    }

    /// <summary>Runs until the flyer heads for a waypoint other than the given one (at most 60 s).</summary>
    static Vector3 WaypointOtherThan(AI_Flyer flyer, Vector3 other)
    {
        // Vector3.zero counts as no waypoint chosen yet and is skipped like other. When the cap is
        // reached, the unchanged value is returned and the caller's assertions decide.
        for (int i = 0; i < 3600 && (flyer.nextWaypointPos == other || flyer.nextWaypointPos == Vector3.zero); i++) Host.Step(1f / 60);
        return flyer.nextWaypointPos;
    }

    [Fact]
    public void PatrollingFlyerReachesAWaypointAndTakesANewOne()
    {
        AI_Flyer flyer = Flyer(new Vector3(0, 3, 0));
        flyer.doesPatrol = true;
        flyer.waypointScanRange = 4;

        Vector3 first = WaypointOtherThan(flyer, Vector3.zero);
        Vector3 second = WaypointOtherThan(flyer, first);

        Assert.NotEqual(Vector3.zero, second);
        Assert.NotEqual(first, second);
    }

    [Fact]
    public void FlyerInAClosedRoomTakesItsFirstWaypointInsideIt()
    {
        AI_Flyer flyer = Flyer(new Vector3(30, 3, 30));
        flyer.doesPatrol = true;
        // Walls 7 m apart around the flyer and a roof enclose it. The inner faces lie at 27 and 33
        // on x and z and at 6 on y, which are the ranges asserted below.
        Block("West", new Vector3(26.5f, 3, 30), new Vector3(1, 8, 8));
        Block("East", new Vector3(33.5f, 3, 30), new Vector3(1, 8, 8));
        Block("South", new Vector3(30, 3, 26.5f), new Vector3(8, 8, 1));
        Block("North", new Vector3(30, 3, 33.5f), new Vector3(8, 8, 1));
        Block("Roof", new Vector3(30, 6.5f, 30), new Vector3(8, 1, 8));

        Vector3 first = WaypointOtherThan(flyer, Vector3.zero);

        Assert.InRange(first.x, 27, 33);
        Assert.InRange(first.y, 0, 6);
        Assert.InRange(first.z, 27, 33);
    }

    [Fact]
    public void FlyerHoversClearOfTheFloor()
    {
        AI_Flyer flyer = Flyer(new Vector3(0, 3, 0));

        Host.Run(5);

        // Spawned 3 m up, after 5 s it has neither landed nor drifted above 4 m.
        Assert.InRange(flyer.transform.position.y, 1.5f, 4);
    }

    [Fact]
    public void KamikazeExplosionKillsTheFlyerIntoARagdoll()
    {
        AI_Flyer flyer = Flyer(new Vector3(0, 3, 0));
        GameObject blast = new GameObject("KamikazeExplosion");
        blast.AddComponent<SphereCollider>().radius = 2;
        Host.MarkPrefab(blast);
        Host.Step(1f / 60);

        Object.Instantiate(blast, flyer.transform.position, Quaternion.identity);
        Host.Run(0.2f);

        Assert.True(flyer == null);
        Assert.NotNull(GameObject.Find("Ragdoll(Clone)"));
    }

    [Fact]
    public void FlyerChasesASeenPlayerAndFiresAtIt()
    {
        AI_Flyer flyer = Flyer(new Vector3(0, 3, 0), 0.5f);
        // Turned to face -z, toward the player moved to 15 m away, with the meter at 0.5.
        flyer.transform.eulerAngles = new Vector3(0, 180, 0);
        GameObject.Find("PlayerCharacter").transform.position = new Vector3(0, 1, -15);
        flyer.hasRangedAttack = true;
        flyer.projectile = ExampleScene.Placeholder("Projectile");

        Host.Run(4);

        Assert.True(flyer.isChasingPlayer);
        Assert.NotNull(GameObject.Find("Projectile(Clone)"));
    }

    [Fact]
    public void ExplosionAndHarmfulBulletHurtTheFlyer()
    {
        AI_Flyer flyer = Flyer(new Vector3(0, 3, 0));
        GameObject blast = ExampleScene.Placeholder("Explosion");
        blast.GetComponent<SphereCollider>().isTrigger = false;
        Host.Step(1f / 60);

        Object.Instantiate(blast, flyer.transform.position, Quaternion.identity);
        Bullet("Bullet", flyer.transform.position + new Vector3(0, 0, -3), new Vector3(0, 0, 20));
        Host.Run(0.3f);

        // Both hits count: 100 less one explosion and one bullet, and being hurt starts a chase.
        Assert.Equal(100 - flyer.dmg_Explosion - flyer.dmg_Bullet, flyer.hitPoints);
        Assert.True(flyer.isChasingPlayer);
    }
}
