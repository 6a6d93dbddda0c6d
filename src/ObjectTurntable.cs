using UnityEngine;

public class ObjectTurntable : MonoBehaviour {

	public Vector3 turntableRotation;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Applies degrees per frame, so the spin speed follows the frame rate.
		transform.Rotate(turntableRotation);
	}//END UPDATE
}//END CLASS
