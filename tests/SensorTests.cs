/*
 * Checks that a torch entering a trigger box turns on its hidden objects and plays a sound.
 */
using UnityEngine;
using Xunit;

public class SensorTests : SceneTest
{
    [Fact]
    public void TorchEnteringTheSensorActivatesItsObjectsAndPlaysASound()
    {
        GameObject sensor = Block("Sensor", Vector3.zero, new Vector3(2, 2, 2));
        // A trigger, so the torch passes into it instead of bouncing off.
        sensor.GetComponent<BoxCollider>().isTrigger = true;
        AudioSource source = sensor.AddComponent<AudioSource>();
        ActivateSensor script = sensor.AddComponent<ActivateSensor>();
        GameObject hidden = Spawn("Hidden", Vector3.zero);
        hidden.SetActive(false);
        script.activateableObjects = new[] { hidden };
        script.audioClips = ExampleScene.Clips();
        // The torch's radius 0.2 reaches the sensor face at x = -1 after 2.8 units, about 0.28
        // seconds at 10 units a second.
        GameObject torch = Spawn("Torch_Player", new Vector3(-4, 0, 0));
        torch.AddComponent<SphereCollider>().radius = 0.2f;
        Rigidbody rb = torch.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.velocity = new Vector3(10, 0, 0);

        Host.Run(0.5f);

        Assert.True(script.activated);
        Assert.True(hidden.activeInHierarchy);
        Assert.True(source.isPlaying);
    }
}
