using UnityEngine;

public class EnableObjectsOnStartup : MonoBehaviour
{
		// Disable certain objects until the menu level is loaded to ensure that everything wakes up and
		// reads its sound correctly

		public GameObject[] objectsToWakeUp;


		void Awake ()
		{

				// Runs in Awake so the objects are active before other Start calls; a null entry
				// throws.
				foreach (GameObject obj in objectsToWakeUp) {
						obj.SetActive(true);
				}

		}

}
