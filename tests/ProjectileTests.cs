using UnityEngine;
using Xunit;

public class ProjectileTests : SceneTest
{
    /// <summary>A bolt flying along +x under its parent, as the crossbow spawns it.</summary>
    static BoltBehaviour Bolt(Vector3 position, float speed)
    {
        GameObject parent = Spawn("BoltParent", position);
        GameObject go = Spawn("Bolt", position);
        go.transform.parent = parent.transform;
        go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.1f, 0.1f);
        Rigidbody rb = go.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.velocity = new Vector3(speed, 0, 0);
        go.AddComponent<AudioSource>();
        go.AddComponent<MeshRenderer>();
        go.AddComponent<ParticleSystem>();
        BoltBehaviour bolt = go.AddComponent<BoltBehaviour>();
        bolt.destroySelfParent = parent;
        bolt.audSrc_Whoosh = go.AddComponent<AudioSource>();
        bolt.rb = rb;
        bolt.launchLight = Spawn("LaunchLight", position);
        bolt.launchParticles = Spawn("LaunchParticles", position);
        bolt.launchParticles.transform.parent = go.transform;
        return bolt;
    }

    [Fact]
    public void BoltStopsInImpactableObjectAndItsParentGoesOneSecondLater()
    {
        Block("Target", new Vector3(3, 0, 0), new Vector3(1, 2, 2)).tag = "ImpactableObject";
        BoltBehaviour bolt = Bolt(Vector3.zero, 10);
        GameObject parent = bolt.destroySelfParent;

        Host.Run(0.4f);
        Assert.Null(bolt.GetComponent<Rigidbody>());
        Assert.False(bolt.GetComponent<MeshRenderer>().enabled);
        Assert.True(parent != null);
        Host.Run(1.1f);
        Assert.True(parent == null);
    }

    [Fact]
    public void BoltBouncesOffOtherObjectsAndKeepsItsRigidbody()
    {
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
        grenade.AddComponent<SphereCollider>().radius = 0.2f;
        Rigidbody thrown = grenade.AddComponent<Rigidbody>();
        thrown.useGravity = false;
        thrown.velocity = new Vector3(0, 0, 10);

        Host.Run(0.5f);

        Assert.True(barrel == null);
        Assert.NotNull(GameObject.Find("Wreck(Clone)"));
        Assert.Equal(3, GameObject.Find("MuzzleExplosion(Clone)").transform.localScale.x);
        Assert.True(crate.velocity.x > 0);
    }
}
