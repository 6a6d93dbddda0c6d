/*
 * Builds the full example scene and checks that the level generator chose floor rows and columns
 * within GameManager's difficulty-1 limits, each maximum exclusive, and took the floor count from
 * the desired room count. It also checks that the guard it returns walked over 1 m while staying
 * at y 0.
 */
using UnityEngine;
using Xunit;

public class ExampleTests : SceneTest
{
    [Fact]
    public void ExampleSceneBuildsTheTowerAndItsGuardPatrols()
    {
        CharacterAIGuard guard = ExampleScene.Build(1, 42);
        Vector3 start = guard.transform.position;

        Host.Run(3);

        GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        LevelGenerator generator = GameObject.Find("LevelGenerator").GetComponent<LevelGenerator>();
        Assert.InRange(generator.floor_Rows, gm.rows_min_diff1, gm.rows_max_diff1 - 1);
        Assert.InRange(generator.floor_Columns, gm.cols_min_diff1, gm.cols_max_diff1 - 1);
        // Integer division, so, for example, 30 rooms on a 3 by 4 floor gives 2 floors.
        Assert.Equal(gm.desiredRooms_diff1 / (generator.floor_Rows * generator.floor_Columns), generator.numFloorsToBuild);
        Assert.True(Vector3.Distance(start, guard.transform.position) > 1);
        Assert.Equal(0, guard.transform.position.y, 3);
    }
}
