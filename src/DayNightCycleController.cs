/*
 * Spins a world object every frame if enabled. On a timer, it samples four pixels from a camera's
 * render texture and sets the skybox exposure from their brightness. Update adds up frame time,
 * and once the total passes updateFrequency it resets the timer and calls UpdateLightValues.
 * UpdateLightValues copies renderTex into the 32x32 texture made in Start before reading pixels.
 */
using UnityEngine;

public class DayNightCycleController : MonoBehaviour
{

    public float updateFrequency = 0.3f; // zero is every frame
    public float lightMultiplier = 1.0f;
    public float skyboxExposureOffset = 0.5f;
    public bool rotateSolarSystem;
    public GameObject centreOfWorld;
    public float rotSpeedX;
    public float rotSpeedY;
    public float rotSpeedZ;



    // render texture setup
    public Camera SensorCamera;
    public RenderTexture renderTex;
    public Texture2D renderTex2D;
    public float updateTimer;
    public float ambientLightOutputValue;
    // Use this for initialization
    void Start()
    {
        renderTex2D = new Texture2D(32, 32, TextureFormat.RGB24, false);
    }

    // Update is called once per frame
    void Update()
    {

        if (rotateSolarSystem)
        {
            // Rotate takes Euler degrees and applies them once per frame, so the spin speed
            // depends on frame rate.
            centreOfWorld.transform.Rotate(rotSpeedX, rotSpeedY, rotSpeedZ);
        }
        updateTimer += Time.deltaTime;

        // With the default 0.3 at 60 frames per second, roughly 18 to 19 frames pass between
        // updates.
        if (updateTimer > updateFrequency)
        {
            // Setting the timer to zero, rather than subtracting, drops any overshoot, so each
            // interval runs a little longer than updateFrequency.
            updateTimer = 0.0f;
            UpdateLightValues();
        }

    }

    void UpdateLightValues()
    {
        // ReadPixels copies from the active render texture, so this must be set before the read.
        RenderTexture.active = renderTex;

        renderTex2D.ReadPixels(new Rect(0, 0, renderTex.width, renderTex.height), 0, 0);
        renderTex2D.Apply();

        // Allusion to the "sun" using the render texture to decide brightness
        Color sunPixel = renderTex2D.GetPixel(17, 29);
        Color bottomLeftCornerPixel = renderTex2D.GetPixel(10, 16);
        Color bottomCentrePixel = renderTex2D.GetPixel(16, 7);
        Color bottomRightRenderPixel = renderTex2D.GetPixel(25, 8);

        // With offset 0.5, multiplier 1 and all four samples at grey 0.4, this gives 0.5 + 1 * 0.4 =
        // 0.9.
        ambientLightOutputValue = skyboxExposureOffset + (lightMultiplier * (((sunPixel.r + sunPixel.g + sunPixel.b) / 3) + ((bottomLeftCornerPixel.r + bottomLeftCornerPixel.g + bottomLeftCornerPixel.b) / 3) + ((bottomCentrePixel.r + bottomCentrePixel.g + bottomCentrePixel.b) / 3) + ((bottomRightRenderPixel.r + bottomRightRenderPixel.g + bottomRightRenderPixel.b) / 3)) / 4);
        // This writes _Exposure on the material in RenderSettings.skybox, so the scene's skybox
        // picks up the new value.
        RenderSettings.skybox.SetFloat("_Exposure", ambientLightOutputValue);
    }
}
