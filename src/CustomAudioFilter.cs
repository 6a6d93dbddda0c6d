/*
 * Muffles this object's AudioSource with a low-pass filter and lower volume when it is more than 2
 * m above or below the CharacterAIGuard's target. CharacterAIGuard also writes the same source's
 * volume every frame, so the value that wins depends on script execution order.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class CustomAudioFilter : MonoBehaviour
{
    public CharacterAIGuard AICore;
    public AudioSource audSrc;
    public AudioLowPassFilter lowPass;
    public float audioVolumeOpen = 0.5f;
    public float audioVolumeClosed = 0.2f;
    public float lowPassOpenHz = 20000;
    public float lowPassQOpen = 1;
    public float lowPassClosedHz = 500;
    public float lowPassQClosed = 1;

    void Start()
    {
        audSrc = GetComponent<AudioSource>();
        lowPass = GetComponent<AudioLowPassFilter>();
        AICore = GetComponent<CharacterAIGuard>();
    }

    void Update()
    {
        
        if (AICore.target != null)
        {
            // Only height difference counts: within ±2 m the sound is open, otherwise it is
            // closed.
            if (transform.position.y > AICore.target.transform.position.y + 2
            || transform.position.y < AICore.target.transform.position.y - 2)
            {
                audSrc.volume = audioVolumeClosed;
                lowPass.cutoffFrequency = lowPassClosedHz;
                lowPass.lowpassResonanceQ = lowPassQClosed;
            }
            else
            {
                lowPass.cutoffFrequency = lowPassOpenHz;
                lowPass.lowpassResonanceQ = lowPassQOpen;
                audSrc.volume = audioVolumeOpen;
            }
        }
        
    }
}
