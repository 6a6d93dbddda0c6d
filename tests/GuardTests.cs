/*
 * Tests the guard built by ExampleScene.Guard, standing in a nav area with the player and the
 * light meter. Whether it spots the player depends both on the meter's light and on the player
 * being in front, and a chase ends once timer_SearchDuration has passed. Other tests cover volume
 * under occlusion, melee timing and the hitbox, ranged and kamikaze attacks, damage from bullets
 * and explosions, death into a ragdoll, and LOD of the renderer and light. GuardPatrolTests covers
 * custom routes and gathered patrol points.
 */
using UnityEngine;
using Xunit;

public class GuardTests : SceneTest
{
    /// <summary>A guard at the origin facing +z, the player at a point, the light meter at a grey.</summary>
    static CharacterAIGuard Guard(Vector3 player, float light)
    {
        NavArea(new Vector3(60, 10, 60));
        ExampleScene.LightMeterObject(light);
        ExampleScene.Player(player);
        return ExampleScene.Guard(Vector3.zero);
    }

    [Fact]
    public void LitPlayerInViewIsChasedAndDroppedAfterTheSearchDuration()
    {
        // The player is 12 m ahead and the meter is lit, so the guard sees them.
        CharacterAIGuard guard = Guard(new Vector3(0, 1, 12), 0.5f);

        Host.Run(0.5f);
        Assert.True(guard.isChasingPlayer);
        // A chase plays the guard's audio, uses chaseSpeed, and has moved the guard more than 2 m
        // toward the player within 0.5 s.
        Assert.True(guard.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(guard.chaseSpeed, guard.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);
        Assert.True(guard.transform.position.z > 2);

        // A new array of four default colours is all black, so the meter reads dark from here on.
        GameObject.Find("LightMeter").GetComponent<LightMeter>().renderTex.pixels = new Color[4];
        // The guard is still chasing just short of timer_SearchDuration and has stopped half a
        // second past it, with its field of view back to neutral.
        Host.Run(guard.timer_SearchDuration - 0.5f);
        Assert.True(guard.isChasingPlayer);
        Host.Run(1);
        Assert.False(guard.isChasingPlayer);
        Assert.Equal(guard.FOV_Neutral, guard.FOV_Current);
    }

    [Fact]
    public void UnlitOrOutOfViewPlayerIsNotChased()
    {
        CharacterAIGuard dark = Guard(new Vector3(0, 1, 12), 0);
        Host.Run(0.5f);
        Assert.False(dark.isChasingPlayer);

        // One white pixel lights the meter, and the player moves 12 m behind the guard: lit but
        // out of view, so there is no chase, though the guard can hear them.
        GameObject.Find("LightMeter").GetComponent<LightMeter>().renderTex.pixels[0] = Color.white;
        GameObject.Find("PlayerCharacter").transform.position = new Vector3(0, 1, -12);
        Host.Run(0.5f);
        Assert.False(dark.isChasingPlayer);
        Assert.True(dark.hasLineOfHearing);
    }

    [Fact]
    public void VolumeFadesDownWhenOccludedAndUpWithAClearLine()
    {
        CharacterAIGuard guard = Guard(new Vector3(0, 1, -12), 0);
        // The wall stands between the guard at 0 and the player at -12. Within 1 s the volume
        // fades to occludedHearingVolume or below, and within 1 s of hiding the wall it is back at
        // directHearingVolume or above.
        GameObject wall = Block("Wall", new Vector3(0, 1, -6), new Vector3(4, 4, 1));
        AudioSource audio = guard.GetComponent<AudioSource>();

        Host.Run(1);
        Assert.True(audio.volume <= guard.occludedHearingVolume);
        wall.SetActive(false);
        Host.Run(1);
        Assert.True(audio.volume >= guard.directHearingVolume);
    }

    [Fact]
    public void MeleeAttackStopsTheGuardWithItsHitboxOnForPointEightSeconds()
    {
        CharacterAIGuard guard = Guard(new Vector3(0, 1, 2.5f), 0.5f);
        guard.hasMeleeAttack = true;
        // A box of zero size, so the test only reads its enabled flag.
        guard.meleeAttackHitbox = Block("Hitbox", new Vector3(0, 1, 1), Vector3.zero).GetComponent<BoxCollider>();
        guard.meleeAttackHitbox.enabled = false;
        UnityEngine.AI.NavMeshAgent agent = guard.GetComponent<UnityEngine.AI.NavMeshAgent>();

        RunUntil(() => guard.meleeAttackHitbox.enabled);
        Assert.True(agent.isStopped);
        Assert.True(guard.GetComponent<Animator>().GetBool("Melee"));
        // The hitbox is still on 0.7 s after switching on and off by 0.85 s, which brackets 0.8 s.
        // The agent resumes at the same moment.
        Host.Run(0.7f);
        Assert.True(guard.meleeAttackHitbox.enabled);
        Host.Run(0.15f);
        Assert.False(guard.meleeAttackHitbox.enabled);
        Assert.False(agent.isStopped);
    }

    [Fact]
    public void RangedAttackLaunchesAProjectileAtThePlayer()
    {
        CharacterAIGuard guard = Guard(new Vector3(0, 1, 12), 0.5f);
        guard.hasRangedAttack = true;
        guard.projectile = ExampleScene.Placeholder("Projectile");

        RunUntil(() => GameObject.Find("Projectile(Clone)") != null);
        Rigidbody shot = GameObject.Find("Projectile(Clone)").GetComponent<Rigidbody>();
        // The direction to the player is taken from the spawn point. After one frame, the
        // projectile's velocity must lie within 15 degrees of it.
        Vector3 toPlayer = GameObject.Find("PlayerCharacter").transform.position - shot.transform.position;
        Host.Step(1f / 60);

        Assert.True(Vector3.Angle(shot.velocity, toPlayer) < 15);
    }

    [Fact]
    public void KamikazeExplodesUnderTheSceneAndDies()
    {
        CharacterAIGuard guard = Guard(new Vector3(0, 1, 2.5f), 0.5f);
        guard.hasKamikazeAttack = true;

        Host.Run(1.5f);

        // The guard is gone within 1.5 s. The explosion and the ragdoll are placed under the
        // object named GAMEPLAY_SCENE rather than left under the destroyed guard.
        Assert.True(guard == null);
        Assert.Equal("GAMEPLAY_SCENE", GameObject.Find("KamikazeExplosion(Clone)").transform.parent.name);
        Assert.Equal("GAMEPLAY_SCENE", GameObject.Find("Ragdoll(Clone)").transform.parent.name);
    }

    [Fact]
    public void HarmfulBulletLowersHitPointsByBulletDamage()
    {
        CharacterAIGuard guard = Guard(new Vector3(0, 1, -60), 0);
        // The player is 60 m away and the meter is dark, so the chase asserted below can only come
        // from the hit.
        Bullet("Bullet", new Vector3(0, 1, -4), new Vector3(0, 0, 20));

        Host.Run(0.5f);

        Assert.Equal(100 - guard.dmg_Bullet, guard.hitPoints);
        Assert.True(guard.isChasingPlayer);
        Assert.NotNull(GameObject.Find("BloodSplat(Clone)"));
    }

    [Fact]
    public void SpentBulletDoesNoDamage()
    {
        CharacterAIGuard guard = Guard(new Vector3(0, 1, -60), 0);
        // The same shot, with isHarmful cleared.
        Bullet("Bullet", new Vector3(0, 1, -4), new Vector3(0, 0, 20)).isHarmful = false;

        Host.Run(0.5f);

        Assert.Equal(100, guard.hitPoints);
    }

    [Fact]
    public void ExplosionHurtsLessFromFartherAway()
    {
        // The near guard is 1 m from its explosion and takes the full dmg_Explosion. The far
        // guard, at x 20, is 4 m from its own and takes a quarter.
        CharacterAIGuard near = Guard(new Vector3(0, 1, -60), 0), far = ExampleScene.Guard(new Vector3(20, 0, 0));
        GameObject explosion = ExampleScene.Placeholder("Explosion");
        explosion.GetComponent<SphereCollider>().radius = 5;
        Host.Step(1f / 60);

        Object.Instantiate(explosion, new Vector3(0, 0, 1), Quaternion.identity);
        Object.Instantiate(explosion, new Vector3(20, 0, 4), Quaternion.identity);
        Host.Run(0.1f);

        Assert.Equal(100 - near.dmg_Explosion, near.hitPoints);
        Assert.Equal(100 - near.dmg_Explosion / 4f, far.hitPoints);
    }

    [Fact]
    public void GuardWithNoHitPointsLeftIsReplacedByItsRagdoll()
    {
        CharacterAIGuard guard = Guard(new Vector3(0, 1, -60), 0);
        // Exactly one bullet's damage is left, so this hit brings it to zero.
        guard.hitPoints = guard.dmg_Bullet;
        Bullet("Bullet", new Vector3(0, 1, -4), new Vector3(0, 0, 20));

        Host.Run(0.5f);

        Assert.True(guard == null);
        Assert.Equal("GAMEPLAY_SCENE", GameObject.Find("Ragdoll(Clone)").transform.parent.name);
    }

    [Fact]
    public void LODTurnsRendererAndLightOffBeyondItsDistance()
    {
        // At 50 m with doLOD on, the child SkinnedMeshRenderer and the light are switched off; at
        // 10 m both come back.
        CharacterAIGuard guard = Guard(new Vector3(0, 1, -50), 0);
        guard.doLOD = true;
        SkinnedMeshRenderer skin = Spawn("Body", Vector3.zero).AddComponent<SkinnedMeshRenderer>();
        skin.transform.parent = guard.transform;
        guard.enemyLightSource = guard.gameObject.AddComponent<Light>();

        Host.Run(0.2f);
        Assert.False(skin.enabled);
        Assert.False(guard.enemyLightSource.enabled);
        GameObject.Find("PlayerCharacter").transform.position = new Vector3(0, 1, -10);
        Host.Run(0.2f);
        Assert.True(skin.enabled);
        Assert.True(guard.enemyLightSource.enabled);
    }
}

public class GuardPatrolTests : SceneTest
{
    /// <summary>
    /// A 40 by 40 nav area and the player 60 m off in the dark, so no detection interrupts the
    /// patrol, which runs without waits.
    /// </summary>
    static CharacterAIGuard PatrollingGuard()
    {
        NavArea(new Vector3(40, 10, 40));
        ExampleScene.LightMeterObject(0);
        ExampleScene.Player(new Vector3(0, 1, -60));
        CharacterAIGuard guard = ExampleScene.Guard(Vector3.zero);
        guard.doesPatrol = true;
        guard.waitAtPatrolPoints = false;
        return guard;
    }

    [Fact]
    public void CustomRouteFollowsNextWaypointLinksPastAPointOutsideTheNavArea()
    {
        CharacterAIGuard guard = PatrollingGuard();
        // The middle point, at x 90, lies outside the 40 m nav area.
        GameObject[] route = ExampleScene.Route(Vector3.zero, new Vector3(90, 0, 0), new Vector3(10, 0, 10));
        GameObject first = route[0], third = route[2];
        guard.nextWaypoint = first;

        // Waits for the guard to target the third point and then leave it. It must return to the
        // first, having skipped the second, and must have reached within 3 m of the third. The
        // next 1.5 s must bring it more than 1 m closer to the first.
        RunUntil(() => guard.nextWaypoint == third);
        RunUntil(() => guard.nextWaypoint != third);

        Assert.Equal(first, guard.nextWaypoint);
        Assert.True(Vector3.Distance(guard.transform.position, third.transform.position) < 3);
        float toFirst = Vector3.Distance(guard.transform.position, first.transform.position);
        Host.Run(1.5f);
        Assert.True(Vector3.Distance(guard.transform.position, first.transform.position) < toFirst - 1);
    }

    [Fact]
    public void GatheredPointOutsideTheNavAreaIsDropped()
    {
        CharacterAIGuard guard = PatrollingGuard();
        guard.customPatrolRoute = false;
        GameObject[] points = ExampleScene.Route(Vector3.zero, new Vector3(90, 0, 0));
        GameObject near = points[0], far = points[1];

        // After 5 s, the gathered list keeps the point at the origin and leaves out the one 90 m
        // away.
        Host.Run(5);

        Assert.Contains(near, guard.myPatrolPoints);
        Assert.DoesNotContain(far, guard.myPatrolPoints);
    }

    [Fact]
    public void GatheringGuardWithNoPointInRangeStands()
    {
        CharacterAIGuard guard = PatrollingGuard();
        guard.customPatrolRoute = false;
        // The only point is 150 m away, so the guard has no waypoint and stays at the origin.
        ExampleScene.Route(new Vector3(0, 0, 150));

        Host.Run(1);

        Assert.Null(guard.nextWaypoint);
        Assert.Equal(Vector3.zero, guard.transform.position);
    }
}
