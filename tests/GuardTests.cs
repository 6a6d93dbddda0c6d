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
        bullet.ricochet = Prefab("Ricochet");
        return bullet;
    }

    [Fact]
    public void HarmfulBulletLowersHitPointsByBulletDamage()
    {
        LightMeterObject();
        Player(new Vector3(0, 0, -60));
        CharacterAIGuard guard = Guard(Vector3.zero);
        Bullet(new Vector3(0, 1, -4), new Vector3(0, 0, 20));

        Host.Run(0.5f);

        Assert.Equal(100 - guard.dmg_Bullet, guard.hitPoints);
    }
}
