/*
 * Each frame, copies the light meter camera's render texture into a CPU-side texture and stores
 * the sum of a pixel's red, green and blue, times the multiplier, in lightMeterOutput.
 */
using UnityEngine;

public class LightMeter : MonoBehaviour {

	public RenderTexture renderTex;
	public Texture2D renderTex2D;
	public Camera LightMeterCamera;
	public float lightMeterOutput;
	public float LightIntensityMultiplier = 1.0f;

	// Use this for initialization
	void Start () {
		renderTex2D = new Texture2D(2, 2, TextureFormat.RGB24, false);
	}
	
	// Update is called once per frame
	void Update () {
		// ReadPixels reads from whichever render texture is active, so this must be set first.
		RenderTexture.active = renderTex;
		renderTex2D.ReadPixels(new Rect(0, 0, renderTex.width, renderTex.height), 0, 0);
		renderTex2D.Apply();

		Color color = renderTex2D.GetPixel(2, 2);
		lightMeterOutput = (color.r + color.g + color.b) * LightIntensityMultiplier;
	}
}
