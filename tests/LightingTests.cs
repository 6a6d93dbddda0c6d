using UnityEngine;
using Xunit;

public class LightingTests : SceneTest
{
    static RenderTexture Filled(int size, Color colour)
    {
        RenderTexture texture = new RenderTexture(size, size, 24);
        for (int i = 0; i < texture.pixels.Length; i++) texture.pixels[i] = colour;
        return texture;
    }

    [Fact]
    public void LightMeterSumsItsPixelTimesTheMultiplier()
    {
        LightMeter meter = ExampleScene.LightMeterObject(0);
        meter.renderTex = Filled(2, new Color(0.1f, 0.2f, 0.3f));
        meter.LightIntensityMultiplier = 2;

        Host.Step(1f / 60);

        Assert.Equal(1.2f, meter.lightMeterOutput, 4);
    }

    [Fact]
    public void DayNightTurnsTheWorldAndSetsSkyboxExposureOnlyAfterUpdateFrequency()
    {
        DayNightCycleController cycle = Spawn("DayNight", Vector3.zero).AddComponent<DayNightCycleController>();
        cycle.renderTex = Filled(32, new Color(0.4f, 0.4f, 0.4f));
        cycle.rotateSolarSystem = true;
        cycle.centreOfWorld = Spawn("Sun", Vector3.zero);
        cycle.rotSpeedY = 0.5f;

        Host.Run(0.25f);
        Assert.Equal(0.5f * 15, cycle.centreOfWorld.transform.eulerAngles.y, 3);
        Assert.Equal(0, RenderSettings.skybox.GetFloat("_Exposure"));
        Host.Run(0.1f);
        // offset 0.5 + sun 0.4 + two lower samples 0.4 each + the last sample 0.4 / 4
        Assert.Equal(1.8f, RenderSettings.skybox.GetFloat("_Exposure"), 4);
    }

    [Fact]
    public void DrawCircleLaysItsPointsAtRadiusThreeAroundTheObject()
    {
        GameObject go = Spawn("Circle", new Vector3(5, 2, 7));
        go.AddComponent<DrawCircle>();

        Host.Step(1f / 60);

        LineRenderer line = go.GetComponent<LineRenderer>();
        Assert.Equal(629, line.positionCount);
        for (int i = 0; i < line.positionCount; i++)
        {
            Assert.Equal(3, Vector3.Distance(line.GetPosition(i), new Vector3(5, 2, 0)), 4);
        }
    }
}
