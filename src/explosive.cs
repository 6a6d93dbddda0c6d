/*
 * Turns an object into a destructible explosive: matching collisions cost it hitpoints, and once
 * they reach zero the next Update spawns a replacement and two effects, pushes nearby rigidbodies
 * away, and removes the object.
 */
using UnityEngine;

public class explosive : MonoBehaviour
{
	public Transform spawnobject;
	public GameObject explosion;
	public GameObject explosion_muz;

	public float hitpoints = 100f;
	public float radius = 3f;
	public float power = 100f;
	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
		
		// Checked every frame, so the blast fires on the first Update after damage lands.
		if (hitpoints <= 0f)
		{
			Instantiate(spawnobject, transform.position, transform.rotation);
			Instantiate(explosion, transform.position, Quaternion.identity);
			GameObject explo = Instantiate(explosion_muz, transform.position, Quaternion.identity);
			explo.transform.localScale = new Vector3(3f, 3f, 3f);
			Vector3 explosionPos = transform.position;
			Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
			foreach (Collider hit in colliders)
			{
				if (hit.GetComponent<Rigidbody>())
				{

					Rigidbody rb = hit.GetComponent<Rigidbody>();
					// The upwards modifier of 3 raises the push point, throwing bodies upward as
					// well as outward.
					rb.AddExplosionForce(power, explosionPos, radius, 3.0F);
				}
			}
			// Destroying the object here stops the blast from repeating next frame.
			Destroy(gameObject);
		}
	}

	void Damage(float damage)
	{
		hitpoints -= damage;
	}
	private void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.name == "Bullet" || other.gameObject.name == "Explosion(Clone)" || other.gameObject.name == "Grenade")
		{
			// With the default 100 hitpoints, a single matching hit is enough to set it off.
			Damage(100f);
		}
		}
}
