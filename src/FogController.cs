using UnityEngine;

public class FogController : MonoBehaviour
{

    public Color fogColor;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Set every frame so colour changes made in the Inspector show at runtime.
        RenderSettings.fogColor = fogColor;
    }
}
