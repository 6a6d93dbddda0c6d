using UnityEngine;

/// <summary>
/// Builds the tower one floor at a time. Cell (r, C) sits at x = r * roomWidth, z = C * roomWidth, and
/// floor n sits at y = n * roomHeight. Each cell gets a room, plus edge walls or, on the top floor, fences.
/// </summary>
public class LevelGenerator : MonoBehaviour {

	public GameManager gm;

	public int seed = 12;
	public bool useCustomSeed = true;
	public bool starterRoomPlaced = false;
	public bool goalRoomPlaced = false;
	GameObject NavMeshFolder;
	GameObject LevelObjectsFolder;

	public int navAreaPadding = 2;

	public int roomHeight = 8;
	public int roomWidth = 16;


	public GameObject[] rooms_Starter;
	public GameObject[] walls_North;
	public GameObject[] walls_South;
	public GameObject[] walls_West;
	public GameObject[] walls_East;
	public GameObject[] walls_Fences_North;
	public GameObject[] walls_Fences_South;
	public GameObject[] walls_Fences_West;
	public GameObject[] walls_Fences_East;

	public GameObject[] rooms_Normal;
	public GameObject[] rooms_JoinedBelow;

	public GameObject[] goalRooms;

	public int floor_Rows = 2;
	public int floor_Columns = 2;
	public int numFloorsToBuild = 10;
	int floor_current = 0;

	//random offset to account for the spinning rooms that are joined to ones below
	int xPosOffset;
	int zPosOffset;

	public int totalDesiredRooms = 40;
	public bool useFixedTowerSize = false;

	public int joinedToBelow_Quota = 1;
	int joinedToBelow_Done = 0;

	int chancePerSegment;
	int chanceOfJoinerRoom = 0;

	int roomsBuilt = 0;

	// Use this for initialization
	void Start () {
		//seed random number generator
		if(useCustomSeed){
			// A fixed seed gives the same sequence of Random calls, so the same settings rebuild
			// the same tower.
			Random.seed = seed;
		}
		if(!useFixedTowerSize){RandomiseTowerDimensions();}
		// For example, 100 / 6 = 16 percent added per cell.
		chancePerSegment = (100 / (floor_Rows * floor_Columns));

		GenerateLevel();
		BakeNavMesh();
	}//END START



	void RandomiseTowerDimensions(){
		//set tower size
		if(gm.difficultyLevel_Current == 0){
			// The integer Random.Range excludes its max, so rows fall in min to max - 1.
			floor_Rows = Random.Range(gm.rows_min_diff0, gm.rows_max_diff0);
			floor_Columns = Random.Range(gm.cols_min_diff0, gm.cols_max_diff0);
			totalDesiredRooms = gm.desiredRooms_diff0;
		}
		else if(gm.difficultyLevel_Current == 1){
			floor_Rows = Random.Range(gm.rows_min_diff1, gm.rows_max_diff1);
			floor_Columns = Random.Range(gm.cols_min_diff1, gm.cols_max_diff1);
			totalDesiredRooms = gm.desiredRooms_diff1;
		}
		else if(gm.difficultyLevel_Current == 2){
			floor_Rows = Random.Range(gm.rows_min_diff2, gm.rows_max_diff2);
			floor_Columns = Random.Range(gm.cols_min_diff2, gm.cols_max_diff2);
			totalDesiredRooms = gm.desiredRooms_diff2;
		}


		// This is integer division. For example, 40 rooms on a 2x3 grid gives 6 floors, and the
		// leftover 4 rooms are dropped. Fewer rooms than cells gives 0 floors, so nothing is
		// built.
		numFloorsToBuild = totalDesiredRooms / (floor_Rows * floor_Columns);
	}//END RandomiseTowerDimensions


	void GenerateLevel(){
		LevelObjectsFolder = GameObject.Find("LevelObjectsFolder");
		if(LevelObjectsFolder == null){
			LevelObjectsFolder = new GameObject();
			LevelObjectsFolder.name = "LevelObjectsFolder";
			LevelObjectsFolder.transform.parent = transform;
		}


		for(int R = 0; R < numFloorsToBuild; R ++){//floors
			joinedToBelow_Done = 0;

			for(int C = 0; C < floor_Columns; C++){		//columns
				for(int r = 0; r < floor_Rows; r++){	//rows

					// The flags are set on first use, so the starter room fills only the first
					// cell of floor 0 and the goal room only the first cell of the top floor.
					if(floor_current == 0 && starterRoomPlaced == false){
					
						GameObject newRoom_Starter = Instantiate(rooms_Starter[Random.Range(0, rooms_Starter.Length)], new Vector3((r * roomWidth), (floor_current * roomHeight), (C * roomWidth)), Quaternion.identity);
						newRoom_Starter.transform.parent = LevelObjectsFolder.transform;
						starterRoomPlaced = true;
						roomsBuilt++;
					}//ENDIF need starter room
					else if(floor_current == numFloorsToBuild -1 && goalRoomPlaced == false){
					
						GameObject newRoom_Goal = Instantiate(goalRooms[Random.Range(0, goalRooms.Length)], new Vector3((r * roomWidth), (floor_current * roomHeight), (C * roomWidth)), Quaternion.identity);
						newRoom_Goal.transform.parent = LevelObjectsFolder.transform;
						goalRoomPlaced = true;
						roomsBuilt++;
					}//ENDIF last floor and need goal room
					else{

						//use these to create rotations 0 to 3, 90 to 360
						int rotationNumberLoop = Random.Range(0, 4);
						// Turning about Y swings the room around its corner pivot. The offsets
						// below move it back into its own cell.
						Vector3 rot = new Vector3(0, (rotationNumberLoop * 90), 0);

						//set xPosOffset and zPosOffset to account for spinning rooms
						if(rotationNumberLoop == 0){xPosOffset = 0; zPosOffset = 0;}
						if(rotationNumberLoop == 1){xPosOffset = 0; zPosOffset = roomWidth;}
						if(rotationNumberLoop == 2){xPosOffset = roomWidth; zPosOffset = roomWidth;}
						if(rotationNumberLoop == 3){xPosOffset = roomWidth; zPosOffset = 0;}

						//ramp up chance for a joiner room
						if(floor_current > 0){
							// The chance grows with every ordinary cell above floor 0. With 16
							// percent and a quota of 1, it is 48 percent by the third cell.
							chanceOfJoinerRoom += chancePerSegment * joinedToBelow_Quota;
						}

						//if above floor 0 and joinedBelow quota not met, maybe place a CONNECTED room
						if(floor_current > 0 && joinedToBelow_Done < joinedToBelow_Quota && Random.Range(0, 100) < chanceOfJoinerRoom){

							GameObject newRoom_joined = Instantiate(rooms_JoinedBelow[Random.Range(0, rooms_JoinedBelow.Length)], new Vector3((xPosOffset + (r * roomWidth)), (floor_current * roomHeight), (zPosOffset + (C * roomWidth))), Quaternion.Euler(rot));
							newRoom_joined.transform.parent = LevelObjectsFolder.transform;
							joinedToBelow_Done++;
							chanceOfJoinerRoom = 0;

						}//END IF spawn CONNECTED
						else{
							GameObject newRoom_Normal = Instantiate(rooms_Normal[Random.Range(0, rooms_Normal.Length)], new Vector3((xPosOffset + (r * roomWidth)), (floor_current * roomHeight), (zPosOffset + (C * roomWidth))), Quaternion.Euler(rot));
							newRoom_Normal.transform.parent = LevelObjectsFolder.transform;

						}//END Else spawn NORMAL

						// This counts joined and normal rooms. The starter and goal rooms are
						// counted above.
						roomsBuilt++;
					}//END normal rooms
					
					
					//build walls
					
					if(floor_current != numFloorsToBuild - 1){
						//if far left edge, get wall
						if(r == 0){
							GameObject newWall = Instantiate(walls_West[Random.Range(0, walls_West.Length)], new Vector3((r * roomWidth), (floor_current * roomHeight), (C * roomWidth)), Quaternion.identity);
							newWall.transform.parent = LevelObjectsFolder.transform;
							
						}
						//if far right edge, get wall
						if(r == floor_Rows -1){
							GameObject newWall = Instantiate(walls_East[Random.Range(0, walls_East.Length)], new Vector3((r * roomWidth), (floor_current * roomHeight), (C * roomWidth)), Quaternion.identity);
							newWall.transform.parent = LevelObjectsFolder.transform;
							
						}
						//if top edge, get wall
						if(C == floor_Columns -1){
							GameObject newWall = Instantiate(walls_North[Random.Range(0, walls_North.Length)], new Vector3((r * roomWidth), (floor_current * roomHeight), (C * roomWidth)), Quaternion.identity);
							newWall.transform.parent = LevelObjectsFolder.transform;
							
						}
						//if far south edge, get wall
						if(C == 0){
							GameObject newWall = Instantiate(walls_South[Random.Range(0, walls_South.Length)], new Vector3((r * roomWidth), (floor_current * roomHeight), (C * roomWidth)), Quaternion.identity);
							newWall.transform.parent = LevelObjectsFolder.transform;
						}
					}//END if not last floor
					
					//if last floor, add fences
					
					if(floor_current == numFloorsToBuild - 1){
						//if far left edge, get wall
						if(r == 0){
							GameObject newWall = Instantiate(walls_Fences_West[Random.Range(0, walls_Fences_West.Length)], new Vector3((r * roomWidth), (floor_current * roomHeight), (C * roomWidth)), Quaternion.identity);
							newWall.transform.parent = LevelObjectsFolder.transform;
							
						}
						//if far right edge, get wall
						if(r == floor_Rows -1){
							GameObject newWall = Instantiate(walls_Fences_East[Random.Range(0, walls_Fences_East.Length)], new Vector3((r * roomWidth), (floor_current * roomHeight), (C * roomWidth)), Quaternion.identity);
							newWall.transform.parent = LevelObjectsFolder.transform;
							
						}
						//if top edge, get wall
						if(C == floor_Columns -1){
							GameObject newWall = Instantiate(walls_Fences_North[Random.Range(0, walls_Fences_North.Length)], new Vector3((r * roomWidth), (floor_current * roomHeight), (C * roomWidth)), Quaternion.identity);
							newWall.transform.parent = LevelObjectsFolder.transform;
							
						}
						//if far south edge, get wall
						if(C == 0){
							GameObject newWall = Instantiate(walls_Fences_South[Random.Range(0, walls_Fences_South.Length)], new Vector3((r * roomWidth), (floor_current * roomHeight), (C * roomWidth)), Quaternion.identity);
							newWall.transform.parent = LevelObjectsFolder.transform;
						}
					}//END if is last floor, add fences
					

				}//END row
			}//END column
			// The counters reset here so each floor starts its joiner chance from zero.
			floor_current ++;
			joinedToBelow_Done = 0;
			chanceOfJoinerRoom = 0;
			//late joiner rooms
			if(floor_current > numFloorsToBuild - 2 && joinedToBelow_Quota < 2){
				joinedToBelow_Quota = 2;
			}
		}//END floor
	}//END GenerateLevel



	/// <summary>
	/// Sizes a LocalNavMeshBuilder to enclose the whole tower plus padding.
	/// </summary>
	void BakeNavMesh(){
		NavMeshFolder = GameObject.Find("NavMeshFolder");
		if(NavMeshFolder == null){
			NavMeshFolder = new GameObject();
			NavMeshFolder.name = "NavMeshFolder";
			NavMeshFolder.transform.parent = transform;
		}

		//CREATE NAVMESH SURFACE
		GameObject NavMeshObject = new GameObject();
		NavMeshObject.name = "NavAreaObject";
		NavMeshObject.transform.parent = NavMeshFolder.transform;

		//add components
		NavMeshObject.AddComponent<LocalNavMeshBuilder>();
		var navmeshScript = NavMeshObject.GetComponent<LocalNavMeshBuilder>();
		// For example, 16 * 2 rows + 2 = 34.
		navmeshScript.m_Size.x = (roomWidth * floor_Rows) + navAreaPadding;
		navmeshScript.m_Size.y = (numFloorsToBuild * roomHeight) + navAreaPadding;
		navmeshScript.m_Size.z = (roomWidth * floor_Columns) + navAreaPadding;


		// Moving the folder carries the nav object with it to the tower's middle. This uses
		// integer halves, for example 16 * 3 / 2 = 24.
		NavMeshFolder.transform.position = new Vector3((roomWidth * floor_Rows) /2, (numFloorsToBuild * roomHeight) /2, (roomWidth * floor_Columns) /2);
	}
	
}//ENDCLASS
