/*
 * Checks bolt, grenade-barrel, bullet and explosion behaviours in short physics runs on Host. Bolt
 * and SceneTest's Bullet assemble a projectile from a Rigidbody without gravity, colliders and the
 * fields its script reads; each test puts blocks in its path, runs time in slices and asserts
 * state between slices, so each time window is bounded from both sides.
 */
using UnityEngine;
using Xunit;

public class ProjectileTests : SceneTest
{
    /// <summary>A bolt flying along +x under its parent, as the crossbow spawns it.</summary>
    static BoltBehaviour Bolt(Vector3 position, float speed)
    {
        // The parent is what the bolt finally destroys, so tests watch it rather than the bolt.
        GameObject parent = Spawn("BoltParent", position);
        GameObject go = Spawn("Bolt", position);
        go.transform.parent = parent.transform;
        go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.1f, 0.1f);
        Rigidbody rb = go.AddComponent<Rigidbody>();
        rb.useGravity = false;
        // Gravity is off, so the bolt flies straight along +x at the given speed until something
        // stops it.
        rb.velocity = new Vector3(speed, 0, 0);
        go.AddComponent<AudioSource>();
        go.AddComponent<MeshRenderer>();
        go.AddComponent<ParticleSystem>();
        BoltBehaviour bolt = go.AddComponent<BoltBehaviour>();
        bolt.destroySelfParent = parent;
        // A second AudioSource, separate from the one added above, serves as the whoosh source.
        bolt.audSrc_Whoosh = go.AddComponent<AudioSource>();
        bolt.rb = rb;
        bolt.launchLight = Spawn("LaunchLight", position);
        bolt.launchParticles = Spawn("LaunchParticles", position);
        // Parented to the bolt so its removal shows as the field turning null once the bolt slows.
        bolt.launchParticles.transform.parent = go.transform;
        return bolt;
    }

    [Fact]
    public void BoltStopsInImpactableObjectAndItsParentGoesOneSecondLater()
    {
        // The target's near face is at x = 2.5, so a bolt at 10 units a second reaches it in about
        // 0.2 seconds, inside the first 0.4.
        Block("Target", new Vector3(3, 0, 0), new Vector3(1, 2, 2)).tag = "ImpactableObject";
        BoltBehaviour bolt = Bolt(Vector3.zero, 10);
        GameObject parent = bolt.destroySelfParent;

        Host.Run(0.4f);
        // On an ImpactableObject the bolt loses its Rigidbody and hides its mesh, but the parent
        // stays for now.
        Assert.Null(bolt.GetComponent<Rigidbody>());
        Assert.False(bolt.GetComponent<MeshRenderer>().enabled);
        Assert.True(parent != null);
        // By 1.5 seconds, about 1.3 after impact, the parent has been destroyed.
        Host.Run(1.1f);
        Assert.True(parent == null);
    }

    [Fact]
    public void BoltBouncesOffOtherObjectsAndKeepsItsRigidbody()
    {
        // Same layout as the test above but untagged, so the bolt must keep its Rigidbody and
        // parent after the hit.
        Block("Wall", new Vector3(3, 0, 0), new Vector3(1, 2, 2));
        BoltBehaviour bolt = Bolt(Vector3.zero, 10);

        Host.Run(1.5f);

        Assert.NotNull(bolt.GetComponent<Rigidbody>());
        Assert.True(bolt.destroySelfParent != null);
    }

    [Fact]
    public void GrenadeSetsOffBarrelWhichPushesNearbyRigidbodies()
    {
        GameObject barrel = Block("Barrel", Vector3.zero, new Vector3(1, 2, 1));
        explosive boom = barrel.AddComponent<explosive>();
        boom.spawnobject = ExampleScene.Placeholder("Wreck").transform;
        boom.explosion = ExampleScene.Placeholder("Explosion");
        boom.explosion_muz = ExampleScene.Placeholder("MuzzleExplosion");
        Rigidbody crate = Spawn("Crate", new Vector3(2, 0, 0)).AddComponent<Rigidbody>();
        crate.useGravity = false;
        crate.gameObject.AddComponent<BoxCollider>();
        GameObject grenade = Spawn("Grenade", new Vector3(0, 0, -2));
        // The grenade carries only a name and a collider, no tag; from z = -2 at 10 units a second
        // it meets the barrel's face at z = -0.5 in about 0.13 seconds.
        grenade.AddComponent<SphereCollider>().radius = 0.2f;
        Rigidbody thrown = grenade.AddComponent<Rigidbody>();
        thrown.useGravity = false;
        thrown.velocity = new Vector3(0, 0, 10);

        Host.Run(0.5f);

        Assert.True(barrel == null);
        // Instantiated copies get "(Clone)" added to their name, which is how the wreck and blast
        // are found.
        Assert.NotNull(GameObject.Find("Wreck(Clone)"));
        Assert.Equal(3, GameObject.Find("MuzzleExplosion(Clone)").transform.localScale.x);
        // The crate at x = 2 is pushed away from the barrel at the origin, so its x velocity turns
        // positive.
        Assert.True(crate.velocity.x > 0);
    }

    [Fact]
    public void BoltWhooshesUntilItSlowsAndAnUnhitBoltGoesAfterTwentyOneSeconds()
    {
        BoltBehaviour bolt = Bolt(Vector3.zero, 10);
        // A 30-second clip, so the whoosh is still playing at 0.5 seconds unless the bolt stops
        // it.
        bolt.audio_Whoosh = new AudioClip("Whoosh", 30);
        bolt.arrowComeToStopSpeed = 5;

        Host.Run(0.5f);
        Assert.True(bolt.audSrc_Whoosh.isPlaying);
        Assert.True(bolt.launchParticles != null);
        // Speed 1 is below arrowComeToStopSpeed 5, so within one frame the whoosh stops and the
        // launch particles are destroyed.
        bolt.rb.velocity = new Vector3(1, 0, 0);
        Host.Step(1f / 60);
        Assert.False(bolt.audSrc_Whoosh.isPlaying);
        Assert.True(bolt.launchParticles == null);
        // At 20.8 seconds the unhit bolt's parent is still there and by 21.1 it is gone.
        Host.Run(20.3f);
        Assert.True(bolt.destroySelfParent != null);
        Host.Run(0.3f);
        Assert.True(bolt.destroySelfParent == null);
    }

    [Fact]
    public void BulletIsHarmfulUntilItsTrailLifespanAndSilencedAfterItsSoundsLifespan()
    {
        BulletBehaviour bullet = Bullet("Bullet", Vector3.zero, new Vector3(0, 0, 5));

        // Harmful at 1.9 seconds and no longer at 2.1, so the trail's lifespan ends between them
        // and takes the trail and emission with it.
        Host.Run(1.9f);
        Assert.True(bullet.isHarmful);
        Host.Run(0.2f);
        Assert.False(bullet.isHarmful);
        Assert.False(bullet.GetComponent<TrailRenderer>().enabled);
        Assert.False(bullet.particleTrail.enableEmission);
        Assert.True(bullet.audSrc.enabled);
        // The audio source outlives the harm: still on at 2.1 seconds, off by 4.1.
        Host.Run(2);
        Assert.False(bullet.audSrc.enabled);
    }

    [Fact]
    public void OnlyTheBulletsFirstCollisionSpawnsARicochetAndEndsItsHarm()
    {
        // The wall's near face is at z = 2.5, reached in about 0.12 seconds at 20 units a second;
        // the floor's top is at y = 0, under the bullet at 0.3.
        Block("Wall", new Vector3(0, 1, 3), new Vector3(4, 4, 1));
        Block("Floor", new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));
        BulletBehaviour bullet = Bullet("Bullet", new Vector3(0, 0.3f, 0), new Vector3(0, 0, 20));
        bullet.ricochet.tag = "Ricochet";
        bullet.bulletHit_Hard = ExampleScene.Clips();

        Host.Run(0.2f);
        Assert.True(bullet.hasRicocheted);
        // After the first hit gravity turns on, so the bullet can fall and touch the floor; that
        // later contact must not spawn a second ricochet.
        Assert.True(bullet.rb.useGravity);
        Assert.True(bullet.audSrc.isPlaying);
        Assert.Single(GameObject.FindGameObjectsWithTag("Ricochet"));
        Host.Run(0.2f);
        Assert.False(bullet.isHarmful);
        Host.Run(0.5f);
        // The single ricochet lasts past 0.9 seconds and is gone by 1.4.
        Assert.Single(GameObject.FindGameObjectsWithTag("Ricochet"));
        Host.Run(0.5f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Ricochet"));
    }

    [Fact]
    public void FastBulletIntoAWallStaysOnItsOwnSide()
    {
        Block("Wall", new Vector3(10, 1, 0), new Vector3(1, 4, 4));
        // At 30 units a second the bullet moves 0.5 per frame, against a wall 1 thick whose near
        // face is at x = 9.5; it must hit rather than pass through.
        BulletBehaviour bullet = Bullet("Bullet", new Vector3(0, 1, 0), new Vector3(30, 0, 0));

        Host.Run(1);

        Assert.True(bullet.hasRicocheted);
        Assert.True(bullet.transform.position.x < 9.5f);
    }

    [Fact]
    public void ExplosionSwitchesItsColliderOffAfterPointThreeSecondsOfGameTime()
    {
        GameObject go = Spawn("Explosion", Vector3.zero);
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        AudioSource audio = go.AddComponent<AudioSource>();
        go.AddComponent<Explosion>();
        // Half-speed time makes 0.5 real seconds only 0.25 game seconds, so the collider is still
        // on; 0.7 real seconds is 0.35 game seconds, past 0.3.
        Time.timeScale = 0.5f;

        Host.Run(0.5f);
        Assert.True(sphere.enabled);
        // The audio pitch follows the time scale, 0.5.
        Assert.Equal(0.5f, audio.pitch);
        Host.Run(0.2f);
        Assert.False(sphere.enabled);
    }
}
