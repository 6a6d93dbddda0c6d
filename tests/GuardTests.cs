using UnityEngine;
using Xunit;

public class GuardTests : SceneTest
{
    static BulletBehaviour Bullet(Vector3 position, Vector3 velocity)
    {
        GameObject go = Spawn("Bullet", position);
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

    [Fact]
    public void HarmfulBulletLowersHitPointsByBulletDamage()
    {
        ExampleScene.LightMeterObject(0);
        ExampleScene.Player(new Vector3(0, 0, -60));
        CharacterAIGuard guard = ExampleScene.Guard(Vector3.zero);
        Bullet(new Vector3(0, 1, -4), new Vector3(0, 0, 20));

        Host.Run(0.5f);

        Assert.Equal(100 - guard.dmg_Bullet, guard.hitPoints);
    }
}

public class GuardPatrolTests : SceneTest
{
    static CharacterAIGuard PatrollingGuard()
    {
        Spawn("NavArea", Vector3.zero).AddComponent<LocalNavMeshBuilder>().m_Size = new Vector3(40, 10, 40);
        ExampleScene.LightMeterObject(0);
        ExampleScene.Player(new Vector3(0, 0, -60));
        CharacterAIGuard guard = ExampleScene.Guard(Vector3.zero);
        guard.doesPatrol = true;
        guard.waitAtPatrolPoints = false;
        return guard;
    }

    [Fact]
    public void CustomRouteFollowsNextWaypointLinks()
    {
        CharacterAIGuard guard = PatrollingGuard();
        GameObject[] route = ExampleScene.Route(Vector3.zero, new Vector3(10, 0, 0), new Vector3(10, 0, 10));
        GameObject second = route[1], third = route[2];
        guard.nextWaypoint = route[0];

        for (int i = 0; i < 600 && guard.nextWaypoint != third; i++) Host.Step(1f / 60);

        Assert.Equal(third, guard.nextWaypoint);
        Assert.True(Vector3.Distance(guard.transform.position, second.transform.position) < 3);
        float toThird = Vector3.Distance(guard.transform.position, third.transform.position);
        Host.Run(1.5f);
        Assert.True(Vector3.Distance(guard.transform.position, third.transform.position) < toThird - 1);
    }

    [Fact]
    public void GatheredPointOutsideTheNavAreaIsDropped()
    {
        CharacterAIGuard guard = PatrollingGuard();
        guard.customPatrolRoute = false;
        GameObject[] points = ExampleScene.Route(Vector3.zero, new Vector3(90, 0, 0));
        GameObject near = points[0], far = points[1];

        Host.Run(5);

        Assert.Contains(near, guard.myPatrolPoints);
        Assert.DoesNotContain(far, guard.myPatrolPoints);
    }
}
