/*
 * Drives the Crossbower component on a wide floor, with a Rigidbody and an Animator. The builder
 * steps one frame, so the random heading and the placement on the floor are already set when a
 * test begins. The tests check walking along that heading, the animator's speed value, the
 * periodic flip of steerSwitch, turning away from an obstacle tagged SteeringObstacle, and the
 * gravity offset, which depends on pitch.
 */
using UnityEngine;
using Xunit;

public class CrossbowerTests : SceneTest
{
    /// <summary>A crossbower spawned above a floor, after its Start has picked a heading and its first
    /// LateUpdate has set it on the floor.</summary>
    static Crossbower Crossbower()
    {
        // The top of the floor is at y = 0, and the crossbower spawns 5 m above it.
        Block("Floor", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        GameObject go = Spawn("Crossbower", new Vector3(0, 5, 0));
        go.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        go.AddComponent<Rigidbody>();
        go.AddComponent<Animator>();
        Crossbower crossbower = go.AddComponent<Crossbower>();
        crossbower.walkSpeed = 2;
        Host.Step(1f / 60);
        return crossbower;
    }

    [Fact]
    public void CrossbowerWalksItsRandomHeadingAndFlipsItsSteering()
    {
        Crossbower crossbower = Crossbower();
        Quaternion heading = crossbower.transform.rotation;
        Vector3 start = crossbower.transform.position;

        Host.Run(1);

        // After its first frame it already stands at y = 1, half its 2 m box height above the
        // floor.
        Assert.Equal(1, start.y, 2);
        Assert.NotEqual(0, heading.eulerAngles.y);
        // The yaw is unchanged after 1 s, so it walks straight along the heading it picked.
        Assert.Equal(heading.eulerAngles.y, crossbower.transform.eulerAngles.y, 2);
        // A walkSpeed of 2 for 1 s covers about 2 m, checked to one decimal.
        Assert.Equal(2, Vector3.Distance(start, crossbower.transform.position), 1);
        Assert.Equal(0.2f, crossbower.GetComponent<Animator>().GetFloat("moveSpeed"), 2);
        Assert.Equal(1, crossbower.steerSwitch);
        // steerSwitch is 1 at 1 s and has become -1 by 5.1 s.
        Host.Run(4.1f);
        Assert.Equal(-1, crossbower.steerSwitch);
    }

    [Fact]
    public void SteeringObstacleAheadTurnsTheDampedCrossbowerAwayAndItWalksOn()
    {
        Crossbower crossbower = Crossbower();
        // The heading is reset to +z, straight at the rock 8 m ahead, and higher angular drag
        // damps the turn.
        crossbower.transform.rotation = Quaternion.identity;
        crossbower.rb.angularDrag = 5;
        Vector3 start = crossbower.transform.position;
        Block("Rock", new Vector3(0, 1, 8), new Vector3(4, 4, 1)).tag = "SteeringObstacle";

        Host.Run(4);

        // A yaw between 5 and 180 degrees means it has turned to the right, away from the rock.
        // More than 6 m travelled shows it kept walking.
        Assert.InRange(crossbower.transform.eulerAngles.y, 5, 180);
        Assert.True(Vector3.Distance(start, crossbower.transform.position) > 6);
    }

    [Fact]
    public void AntiGravityPushesUpWhenPitchedDownAndAThirdAsMuchDownWhenPitchedUp()
    {
        Crossbower crossbower = Crossbower();

        // Pitched 30 degrees down gives half of gravityOffsetMax upward; pitched 30 degrees up
        // gives minus a sixth, a third as much downward.
        crossbower.transform.rotation = Quaternion.Euler(30, 0, 0);
        Host.Step(1f / 60);
        Assert.Equal(crossbower.gravityOffsetMax / 2, crossbower.gravityOffsetCurrent, 1);
        crossbower.transform.rotation = Quaternion.Euler(-30, 0, 0);
        Host.Step(1f / 60);
        Assert.Equal(-crossbower.gravityOffsetMax / 6, crossbower.gravityOffsetCurrent, 1);
    }
}
