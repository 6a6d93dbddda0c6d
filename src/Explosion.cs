/*
 * Keeps an explosion's audio pitch tied to the time scale every frame and turns off its sphere
 * collider 0.3 seconds after Start.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{

    AudioSource audSrc;

		void Awake ()
		{

        audSrc = GetComponent<AudioSource>();

		}

		void Start ()
		{

				Invoke ("DestroyCollider", 0.3f);

		}

		void Update ()
		{



        audSrc.pitch = Time.timeScale;

		}

		void DestroyCollider ()
		{

				GetComponent<SphereCollider> ().enabled = false;

		}

}
