using UnityEngine;
using Random = UnityEngine.Random;

public class BoltBehaviour : MonoBehaviour {

    public GameObject destroySelfParent;
    AudioSource audSrc;

    public AudioClip audio_Bounce;
    public AudioClip audio_HitFlesh;

    public AudioSource audSrc_Whoosh;
    public AudioClip audio_Whoosh;

    public Rigidbody rb;
    public float arrowComeToStopSpeed;

    public GameObject ricochet;
    public ParticleSystem particleTrail;

    public GameObject launchLight;
    public GameObject launchParticles;

    public bool hasImpacted;

    // Use this for initialization
    void Start () {
        particleTrail = GetComponent<ParticleSystem>();
        audSrc = GetComponent<AudioSource>();

        // A fallback lifetime of 20 seconds, plus the 1 second delay in CleanUp, for bolts that
        // never hit an impactable object.
        Invoke("CleanUp", 20f);

        audSrc_Whoosh.clip = audio_Whoosh;
        audSrc_Whoosh.Play();
    }

    // Update is called once per frame
    void Update() {
        if (rb != null && audSrc_Whoosh != null) {            
            // Stops the whoosh and launch fire once the bolt slows below arrowComeToStopSpeed.
            if (rb.velocity.magnitude < arrowComeToStopSpeed && audSrc_Whoosh.enabled) {
                audSrc_Whoosh.Stop();

                //Also stop the particle of launching fire
                if (launchParticles != null) {                                        
                    Destroy(launchParticles);
                }
            }
        }
    }

    void CleanUp() {
        Destroy(destroySelfParent, 1f);
    }

    void OnCollisionEnter(Collision other) {
        if(other.gameObject.tag == "ImpactableObject") {
            audSrc.PlayOneShot(audio_HitFlesh);

            //Destroy the fire instantly, the audio finishes
            if (launchParticles != null) {
                Destroy(launchParticles);
            }

            // Removing the rigidbody freezes the bolt in place. Update skips its checks afterwards
            // because rb reads as null.
            Destroy(GetComponent<Rigidbody>());

            //Hide the mesh (so we can finish the trailer's particle and spawn ragdolls without it
            GetComponent<MeshRenderer>().enabled = false;

            Destroy(launchLight);
            particleTrail.enableEmission = false;

            // The 1 second delay lets the hit sound and trail particles finish before the parent
            // is removed.
            Destroy(destroySelfParent, 1f);
        } else {
            // Non-impactable hits only bounce, so the bolt can produce many bounce sounds.
            audSrc.PlayOneShot(audio_Bounce);
        }
    }
}
