using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows or hides tagged descendants depending on how far this object is from the player.
/// </summary>
public class LODOut : MonoBehaviour {

	public GameObject player;
	public float LODOutDistance = 70;

	//checkInterval and check_Timer are used to stagger the checks from happening all at once each frame.
	public float checkInterval_Min = 0.2f;
	public float checkInterval_Max = 0.4f;

	private float myCheckInterval;

	private float check_Timer;
	private float check_nextCheckTime;


	public List<GameObject> LOD_LodableObjects = new List<GameObject>();

	// Use this for initialization
	void Start () {
		//randomise the interval at which this will check distance
		myCheckInterval = Random.Range(checkInterval_Min, checkInterval_Max);
		check_nextCheckTime = Time.time + myCheckInterval;
		// The timer starts at Time.time and adds deltaTime, so it keeps pace with the scheduled
		// check times.
		check_Timer = Time.time;

		//get player
		player = GameObject.FindGameObjectWithTag("Player");

		//Recursively get children
		// Collected once here, so objects tagged or added later are never toggled.
		GetChildrenWithLodTag(transform, "LODOut");
	}//END START


	// Update is called once per frame
	void Update () {
		UpdateLOD();
	}//END UPDATE


	//Step through entire child hierarchy and collect all objects with the tag
	public void GetChildrenWithLodTag(Transform parent, string _tag)
	{
		for (int t = 0; t < parent.childCount; t++)
		{
			Transform child = parent.GetChild(t);
			
			if(child.tag == _tag){LOD_LodableObjects.Add(child.gameObject);}

			// The search continues below tagged objects too, so nested tagged objects are also
			// collected.
			if(child.childCount > 0)
			{
				GetChildrenWithLodTag(child, _tag);
			}
		}
	}//END GetChildrenWithLodTag


	void UpdateLOD(){
		check_Timer += Time.deltaTime;

		if(check_Timer > check_nextCheckTime){
			
			// Get the distance between our data and the player
			float realDistance = Vector3.Distance(transform.position, player.transform.position);

			//if real distance is less than LOD Distance
			if(realDistance < LODOutDistance){
				//activate all the objects
				foreach(GameObject lodObject in LOD_LodableObjects){
					// Skips objects destroyed since Start.
					if(lodObject != null){
						if(!lodObject.activeInHierarchy){
							lodObject.SetActive(true);
						}
					}
				}//END foreach

			}
			else{
				//deactivate all the objects
				foreach(GameObject lodObject in LOD_LodableObjects){
					if(lodObject != null){
						if(lodObject.activeInHierarchy){
							lodObject.SetActive(false);
						}
					}
				}//END foreach
			}

			// The next check is scheduled from the previous one, not from now, so a long frame is
			// caught up over the following frames.
			check_nextCheckTime = check_nextCheckTime + myCheckInterval;
		}
	}//END UpdateLOD



}//ENDCLASS
