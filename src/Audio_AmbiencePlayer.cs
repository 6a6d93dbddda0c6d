using UnityEngine;

public class Audio_AmbiencePlayer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The argument is a delay in samples. At a 44100 Hz output this is about one second.
        GetComponent<AudioSource>().Play(44100);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
