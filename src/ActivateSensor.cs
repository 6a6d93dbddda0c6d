/*
 * Plays one random clip the first time an object named Torch_Player enters this trigger, and
 * enables every listed object on each entry.
 */
using UnityEngine;

public class ActivateSensor : MonoBehaviour
{
    public bool activated;
    public GameObject[] activateableObjects;
    public AudioSource audSrc;
    public AudioClip[] audioClips;

    // Start is called before the first frame update
    void Start()
    {
        audSrc = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Torch_Player")
        {
            // Only the sound is gated by the flag, so the objects are re-enabled on every later
            // entry.
            if (!activated)
            {
                activated = true;
                PlaySounds();
            }

            foreach (var item in activateableObjects)
            {
                item.SetActive(true);
            }
        }
    }

    void PlaySounds()
    {
        // Integer Random.Range excludes its upper bound, so with 3 clips the index is 0, 1 or 2.
        audSrc.clip = audioClips[Random.Range(0, audioClips.Length)];
        audSrc.Play();
    }
}
