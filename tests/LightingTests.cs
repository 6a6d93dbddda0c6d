/*
 * Checks three lighting scripts by driving them one frame at a time through Host: a light meter
 * that reads a render texture, a day-night controller that turns a world object and sets the
 * skybox exposure from sampled pixels, and a circle drawer that fills a LineRenderer. Filled
 * builds the input textures; each test sets fields first and only then steps time.
 */
using UnityEngine;
using Xunit;

public class LightingTests : SceneTest
{
    static RenderTexture Filled(int size, Color colour)
    {
        RenderTexture texture = new RenderTexture(size, size, 24);
        // Every pixel gets the same colour; new Color() is all zeros, so pixels not set afterwards
        // add nothing to a sample.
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

        // 1.2 is one pixel's r+g+b, 0.1+0.2+0.3 = 0.6, times the multiplier 2, compared to four
        // decimal places.
        Assert.Equal(1.2f, meter.lightMeterOutput, 4);
    }

    [Fact]
    public void DayNightTurnsTheWorldAndSetsSkyboxExposureOnlyAfterUpdateFrequency()
    {
        DayNightCycleController cycle = Spawn("DayNight", Vector3.zero).AddComponent<DayNightCycleController>();
        cycle.renderTex = Filled(32, new Color());
        cycle.lightMultiplier = 1.5f;
        // The sun and the three lower samples, at greys 0.8, 0.3, 0.2 and 0.4.
        cycle.renderTex.pixels[29 * 32 + 17] = new Color(0.8f, 0.8f, 0.8f);
        cycle.renderTex.pixels[16 * 32 + 10] = new Color(0.1f, 0.3f, 0.5f);
        cycle.renderTex.pixels[7 * 32 + 16] = new Color(0.2f, 0.2f, 0.2f);
        cycle.renderTex.pixels[8 * 32 + 25] = new Color(0.4f, 0.4f, 0.4f);
        cycle.rotateSolarSystem = true;
        cycle.centreOfWorld = Spawn("Sun", Vector3.zero);
        cycle.rotSpeedY = 0.5f;

        Host.Run(0.25f);
        // A quarter second at 60 frames a second is 15 frames, so 0.5 per frame gives 7.5 degrees
        // about y.
        Assert.Equal(0.5f * 15, cycle.centreOfWorld.transform.eulerAngles.y, 3);
        // Exposure is still 0 at 0.25 seconds and set by 0.35, so the update interval falls
        // between the two.
        Assert.Equal(0, RenderSettings.skybox.GetFloat("_Exposure"));
        Host.Run(0.1f);
        // offset 0.5 + multiplier 1.5 x the mean grey 0.425
        Assert.Equal(1.1375f, RenderSettings.skybox.GetFloat("_Exposure"), 4);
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
            // The centre's z is 0, not the object's 7, so the points lie in the plane z = 0 around
            // the object's x and y.
            Assert.Equal(3, Vector3.Distance(line.GetPosition(i), new Vector3(5, 2, 0)), 4);
        }
    }
}
