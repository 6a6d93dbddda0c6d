using UnityEngine;

/// <summary>
/// Holds the difficulty level and the tower sizes that LevelGenerator picks from at each level. The
/// max values are excluded, as the integer Random.Range excludes its max.
/// </summary>
public class GameManager : MonoBehaviour {

	public int difficultyLevel_Current = 0;

	//difficulty 0
	public int rows_min_diff0 = 2;
	public int rows_max_diff0 = 3;
	public int cols_min_diff0 = 2;
	public int cols_max_diff0 = 3;
	public int desiredRooms_diff0 = 24;

	//difficulty 1
	public int rows_min_diff1 = 2;
	public int rows_max_diff1 = 4;
	public int cols_min_diff1 = 2;
	public int cols_max_diff1 = 4;
	public int desiredRooms_diff1 = 40;

	//difficulty 2
	public int rows_min_diff2 = 3;
	public int rows_max_diff2 = 5;
	public int cols_min_diff2 = 3;
	public int cols_max_diff2 = 5;
	public int desiredRooms_diff2 = 60;

}//ENDCLASS
