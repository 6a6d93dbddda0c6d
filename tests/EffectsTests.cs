using UnityEngine;
using Xunit;

public class EffectsTests : SceneTest
{
    [Fact]
    public void BloodSplatIsDestroyedAfterThreeSeconds()
    {
        GameObject splat = Spawn("BloodSplat", Vector3.zero);
        splat.AddComponent<BloodSplat>();

        Host.Run(2.9f);
        Assert.True(splat != null);
        Host.Run(0.2f);
        Assert.True(splat == null);
    }
}
