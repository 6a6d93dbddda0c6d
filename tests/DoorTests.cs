/*
 * Tests Door_Script. Door places the player and a door at the origin turned to a rest yaw. PressE
 * presses E and waits 3 s for the swing, and AssertSettledAt compares the door's forward with the
 * yaw and its up with world up. The tests cover opening away from the player and closing, the E
 * range limit, the canCloseDoor lock, and an automatic door that opens and closes as the player
 * comes and goes, along with the one-shot sound object it creates.
 */
using UnityEngine;
using Xunit;

public class DoorTests : SceneTest
{
    /// <summary>A door at the origin at rest turned to a yaw, and the player.</summary>
    static Door_Script Door(Vector3 player, bool automatic, float restYaw)
    {
        ExampleScene.Player(player);
        GameObject door = Spawn("Door", Vector3.zero);
        door.transform.eulerAngles = new Vector3(0, restYaw, 0);
        Door_Script script = door.AddComponent<Door_Script>();
        script.doorOpensAutomatically = automatic;
        script.DoorSound = new AudioClip("Door", 2);
        return script;
    }

    static void PressE()
    {
        Input.Press("e");
        // 3 s is long enough for a swing to finish in every test here.
        Host.Run(3);
    }

    /// <summary>The door has come to rest upright at the yaw.</summary>
    static void AssertSettledAt(Door_Script door, float yaw)
    {
        // Each check allows under 1 degree, so a door still moving or tilted fails.
        Assert.True(Vector3.Angle(door.transform.forward, Quaternion.Euler(0, yaw, 0) * Vector3.forward) < 1);
        Assert.True(Vector3.Angle(door.transform.up, Vector3.up) < 1);
    }

    [Fact]
    public void ManualDoorOpensAwayFromThePlayerOnEAndClosesOnTheNext()
    {
        Door_Script door = Door(new Vector3(0, 0, -2), false, 0);
        Host.Run(0.5f);
        Assert.False(door.doorIsOpen);

        Input.Press("e");
        Host.Step(1f / 60);
        Assert.True(door.doorIsOpen);
        Assert.Equal(door.DoorSound, GameObject.Find("One shot audio").GetComponent<AudioSource>().clip);
        Host.Run(3);
        // With the player 2 m away on the -z side, the door swings to 270, away from them.
        AssertSettledAt(door, 270);
        PressE();
        Assert.False(door.doorIsOpen);
        AssertSettledAt(door, 0);
    }

    [Fact]
    public void ManualDoorIgnoresEOutOfRangeAndSwingsTheOtherWayFromTheOtherSide()
    {
        // 10 m away, so E is out of range.
        Door_Script door = Door(new Vector3(0, 0, 10), false, 0);

        PressE();
        Assert.False(door.doorIsOpen);
        GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(0, 0, 2);
        PressE();
        // From the +z side, the same door swings to 90 instead.
        AssertSettledAt(door, 90);
    }

    [Fact]
    public void DoorThatCannotCloseStaysOpenOnASecondE()
    {
        Door_Script door = Door(new Vector3(0, 0, -2), false, 0);
        door.canCloseDoor = false;

        PressE();
        PressE();

        Assert.True(door.doorIsOpen);
    }

    [Fact]
    public void AutomaticDoorOpensWhenThePlayerComesNearAndClosesWhenTheyLeave()
    {
        // The door's forward at rest yaw 300. The player is placed along it, first 10 m and then 3
        // m away. The open yaw works out as 300 + 90 = 390, that is 30.
        Vector3 ahead = Quaternion.Euler(0, 300, 0) * Vector3.forward;
        Door_Script door = Door(ahead * 10, true, 300);

        Host.Run(0.5f);
        Assert.False(door.doorIsOpen);
        GameObject.FindGameObjectWithTag("Player").transform.position = ahead * 3;
        Host.Run(1);
        Assert.True(door.doorIsOpen);
        GameObject sound = GameObject.Find("One shot audio");
        // The sound object is placed at the door's position.
        Assert.Equal(door.transform.position, sound.transform.position);
        Assert.True(sound.GetComponent<AudioSource>().isPlaying);
        Host.Run(2);
        AssertSettledAt(door, 30);
        GameObject.FindGameObjectWithTag("Player").transform.position = ahead * 10;
        Host.Step(1f / 60);
        Assert.False(door.doorIsOpen);
    }
}
