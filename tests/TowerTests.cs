/*
 * Checks the tower generator by building a tower in one frame and reading the objects it puts
 * under LevelObjectsFolder. Build returns each piece's name and position, so two builds can be
 * compared; Pieces picks out pieces by clone name. Tests change the generator's fields before the
 * first step, since the build happens in that frame, and then check counts, positions and that the
 * nav area gives a path from the ground to the top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class TowerTests : SceneTest
{
    /// <summary>Builds the tower in the first frame and lists what it placed: name and position.</summary>
    static List<string> Build(LevelGenerator generator)
    {
        // One frame is enough for the generator to place every piece.
        Host.Step(1f / 60);
        Transform folder = GameObject.Find("LevelObjectsFolder").transform;
        List<string> pieces = new List<string>();
        // Listed in child order with positions, so equal lists mean the same pieces placed in the
        // same order.
        for (int i = 0; i < folder.childCount; i++) pieces.Add(folder.GetChild(i).name + " " + folder.GetChild(i).position);
        return pieces;
    }

    static List<Transform> Pieces(string name)
    {
        List<Transform> found = new List<Transform>();
        Transform folder = GameObject.Find("LevelObjectsFolder").transform;
        for (int i = 0; i < folder.childCount; i++)
        {
            if (folder.GetChild(i).name == name) found.Add(folder.GetChild(i));
        }
        return found;
    }

    [Fact]
    public void TowerHasItsRoomsWallsFencesAndNavArea()
    {
        LevelGenerator generator = ExampleScene.Tower(0, 12);
        Build(generator);

        int rows = generator.floor_Rows, columns = generator.floor_Columns, floors = generator.numFloorsToBuild, top = (floors - 1) * generator.roomHeight;
        Assert.Equal(6, floors);
        Assert.Equal(generator.transform, GameObject.Find("LevelObjectsFolder").transform.parent);
        Assert.Equal(Vector3.zero, Pieces("Room_Starter(Clone)")[0].position);
        Assert.Equal(new Vector3(0, top, 0), Pieces("Room_Goal(Clone)")[0].position);
        List<Transform> rooms = Pieces("Room_Normal(Clone)");
        rooms.AddRange(Pieces("Room_JoinedBelow(Clone)"));
        // Every cell on every floor holds a room; the starter and goal take two of them.
        Assert.Equal(rows * columns * floors - 2, rooms.Count);
        foreach (Transform room in rooms)
        {
            // Each turned room's middle is back in the middle of a cell.
            Vector3 middle = room.position + room.rotation * new Vector3(8, 0, 8);
            // Cells are 16 wide and a room's pivot is at a corner, so its middle, turned with the
            // room, must land at 8 within its cell.
            Assert.Equal(8, Mathf.Repeat(middle.x, 16), 3);
            Assert.Equal(8, Mathf.Repeat(middle.z, 16), 3);
        }
        Assert.NotEmpty(Pieces("Room_JoinedBelow(Clone)"));
        Assert.All(Pieces("Room_JoinedBelow(Clone)"), room => Assert.True(room.position.y > 0));
        // Walls appear on each floor but the top, one per column westward and one per row
        // northward.
        Assert.Equal(columns * (floors - 1), Pieces("Wall_West(Clone)").Count);
        Assert.Equal(rows * (floors - 1), Pieces("Wall_North(Clone)").Count);
        Assert.Equal(columns, Pieces("Fence_East(Clone)").Count);
        Assert.Equal(rows, Pieces("Fence_South(Clone)").Count);
        // Fences are placed only on the top floor, which sits at (floors - 1) times roomHeight.
        Assert.All(Pieces("Fence_East(Clone)"), fence => Assert.Equal(top, fence.position.y));

        Transform navArea = GameObject.Find("NavMeshFolder/NavAreaObject").transform;
        // The nav box spans the whole tower, 16 per cell and 8 per floor, plus 2 in each
        // direction, and is centred on the tower's middle.
        Assert.Equal(new Vector3(16 * rows + 2, 8 * floors + 2, 16 * columns + 2), navArea.GetComponent<LocalNavMeshBuilder>().m_Size);
        Assert.Equal(new Vector3(8 * rows, 4 * floors, 8 * columns), navArea.position);
        NavMeshPath path = new NavMeshPath();
        // From the first cell's middle on the ground to the same cell on the top floor, the path
        // must be complete.
        NavMesh.CalculatePath(new Vector3(8, 1, 8), new Vector3(8, top + 1, 8), NavMesh.AllAreas, path);
        Assert.Equal(NavMeshPathStatus.PathComplete, path.status);
    }

    [Fact]
    public void SameSeedBuildsTheSameTower()
    {
        List<string> first = Build(ExampleScene.Tower(2, 7));
        // Reset clears the scene, so the second build does not find the first build's objects.
        Host.Reset();
        List<string> second = Build(ExampleScene.Tower(2, 7));

        Assert.Equal(first, second);
    }

    [Fact]
    public void FloorsAreDesiredRoomsOverCellsRoundedDown()
    {
        LevelGenerator generator = ExampleScene.Tower(0, 12);
        generator.gm.rows_min_diff0 = generator.gm.cols_min_diff0 = 3;
        generator.gm.rows_max_diff0 = generator.gm.cols_max_diff0 = 4;
        // 26 over 3 × 3 = 9 cells or 3 × 4 = 12 cells rounds down to 2 floors, while 4 × 4 = 16
        // would give 1, so two floors means this seed chose a smaller size.
        generator.gm.desiredRooms_diff0 = 26;

        Build(generator);

        Assert.Equal(2, generator.numFloorsToBuild);
        // With two floors the goal sits one roomHeight up.
        Assert.Equal(generator.roomHeight, Pieces("Room_Goal(Clone)")[0].position.y);
    }

    [Fact]
    public void FixedTowerSizeKeepsTheGeneratorsOwnSizes()
    {
        LevelGenerator generator = ExampleScene.Tower(2, 12);
        generator.useFixedTowerSize = true;
        generator.floor_Rows = 3;
        generator.floor_Columns = 1;
        generator.numFloorsToBuild = 4;

        Build(generator);

        Assert.Equal(3, generator.floor_Rows);
        // 3 × 1 cells on 4 floors is 12 rooms, counting the starter and goal.
        Assert.Equal(12, Pieces("Room_Normal(Clone)").Count + Pieces("Room_JoinedBelow(Clone)").Count + 2);
        // Each upper floor has a way up from the one below.
        for (int floor = 1; floor < 4; floor++)
        {
            // Each of floors 1 to 3 has at least one room joined to the floor below.
            Assert.Contains(Pieces("Room_JoinedBelow(Clone)"), room => room.position.y == floor * generator.roomHeight);
        }
    }
}
