using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class TowerTests : SceneTest
{
    [Fact]
    public void NavAreaHoldsTheStarterRoomAndTheTopFloor()
    {
        LevelGenerator generator = ExampleScene.Tower(0, 12);

        Host.Step(1f / 60);

        NavMeshPath path = new NavMeshPath();
        Vector3 topFloor = new Vector3(8, (generator.numFloorsToBuild - 1) * generator.roomHeight + 1, 8);
        NavMesh.CalculatePath(new Vector3(8, 1, 8), topFloor, NavMesh.AllAreas, path);
        Assert.Equal(6, generator.numFloorsToBuild);
        Assert.Equal(NavMeshPathStatus.PathComplete, path.status);
    }
}
