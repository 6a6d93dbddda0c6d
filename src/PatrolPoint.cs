using UnityEngine;

public class PatrolPoint : MonoBehaviour {

	/// <summary>
	/// Points link through this field into a chain. This script only holds the link.
	/// </summary>
	public GameObject nextWaypoint;


	// Use this for initialization
	void Start () {
	
	}//END START

	
	// Update is called once per frame
	void Update () {
	
	}//END UPDATE
}//ENDCLASS
