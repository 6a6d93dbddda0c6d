using UnityEngine;

public class BulletBehaviour : MonoBehaviour
{
    public AudioSource audSrc;
    public AudioSource audSrc_LaunchSound;
    public AudioClip[] soundsRicochet;
    public AudioClip[] bulletHit_Hard;
    public AudioClip[] bulletHit_Roll;

    [Header("Sounds")]
    public float soundsLifespan = 4f;
    public float bulletHit_Roll_Vol = 0.4f;

    [Header("Ricochet")]
    public GameObject ricochet;
    public Rigidbody rb;
    public bool hasRicocheted;

    [Header("Trails")]
    public float trailLifespan = 2f;
    public float collisionDestroyDelay = 0.2f;
    TrailRenderer trailRenderer;
    public ParticleSystem particleTrail;

    [Header("Values")]
    public bool isHarmful = true;

    private void Awake() {
        // Launch pitch is set once at spawn, so it does not follow later timeScale changes.
        audSrc_LaunchSound.pitch = Time.timeScale;
    }

    void Start()
    {
        audSrc = GetComponent<AudioSource>();
        trailRenderer = GetComponent<TrailRenderer>();
        particleTrail = GetComponent<ParticleSystem>();

        Invoke("DestroyTrail", trailLifespan);
        Invoke("DestroySoundSources", soundsLifespan);
    }

    void Update()
    {
        audSrc.pitch = Time.timeScale;
    }

    void DestroyTrail() {
        // As soon as I have expired (timer on trail render), set harmful to false, since I am still alive but soon to be destroyed
        isHarmful = false;

        trailRenderer.enabled = false;
        // Uses the obsolete enableEmission property, which still switches emission off.
        particleTrail.enableEmission = false;
    }

    void DestroySoundSources() {
        // Disabling the source cuts off any sound still playing, which limits how long collision
        // sounds can last.
        audSrc.enabled = false;
    }

    void EnableGravity() {
        rb.useGravity = true;
    }

    private void OnCollisionEnter(Collision other) {
        // Only the first collision spawns the ricochet and marks the bullet harmless. Later
        // contacts play quieter roll sounds.
        if (!hasRicocheted) {
            if (soundsRicochet.Length > 0) {
                audSrc.PlayOneShot(soundsRicochet[Random.Range(0, soundsRicochet.Length)]);
            }

            if (bulletHit_Hard.Length > 0) {
                audSrc.PlayOneShot(bulletHit_Hard[Random.Range(0, bulletHit_Hard.Length)]);
            }

            //Instantiate the impact with inverse rotation for the acurate ricochet alignment we have now
            GameObject impact = Instantiate(ricochet, transform.position, Quaternion.Inverse(transform.rotation));
            Destroy(impact, 1f);

            hasRicocheted = true;

            //Delay destruction so we can use this fun version
            Invoke("DestroyTrail", collisionDestroyDelay);

            //Turn on gravity so we can make fun bullet stick shapes!
            EnableGravity();
        } else {
            if (bulletHit_Roll.Length > 0) {
                audSrc.PlayOneShot(bulletHit_Roll[Random.Range(0, bulletHit_Roll.Length)], bulletHit_Roll_Vol);
            }

        }
    }
}
