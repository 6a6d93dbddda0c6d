using UnityEngine;

public class BloodSplat : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Splats live a fixed 3 seconds and are then destroyed.
        Invoke("DestroySelf", 3f);
    }

    void DestroySelf()
    {
        GameObject.Destroy(gameObject);
    }
}
