using UnityEngine;

public class AudioSourceTimePitcher : MonoBehaviour {

    private AudioSource audSrc;

    void Awake() {
        audSrc = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update() {
        // Pitch follows timeScale, so slow motion lowers the pitch and a pause mutes playback.
        audSrc.pitch = Time.timeScale;
    }

}
