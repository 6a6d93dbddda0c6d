using UnityEngine;
using Xunit;

public class DoorTests : SceneTest
{
    /// <summary>A door at the origin at rest turned 180 degrees, and the player.</summary>
    static Door_Script Door(Vector3 player, bool automatic)
    {
        ExampleScene.Player(player);
        GameObject door = Spawn("Door", Vector3.zero);
        door.transform.eulerAngles = new Vector3(0, 180, 0);
        Door_Script script = door.AddComponent<Door_Script>();
        script.doorOpensAutomatically = automatic;
        script.DoorSound = new AudioClip("Door", 2);
        return script;
    }

    static void PressE()
    {
        Input.Press("e");
        Host.Run(1);
    }

    [Fact]
    public void ManualDoorOpensAwayFromThePlayerOnEAndClosesOnTheNext()
    {
        Door_Script door = Door(new Vector3(0, 0, -2), false);
        Host.Run(0.5f);
        Assert.False(door.doorIsOpen);

        PressE();
        Assert.True(door.doorIsOpen);
        Assert.InRange(door.transform.eulerAngles.y, 210, 270);
        Assert.Equal(door.DoorSound, GameObject.Find("One shot audio").GetComponent<AudioSource>().clip);
        PressE();
        Assert.False(door.doorIsOpen);
        Assert.InRange(door.transform.eulerAngles.y, 180, 200);
    }

    [Fact]
    public void ManualDoorIgnoresEOutOfRangeAndSwingsTheOtherWayFromTheOtherSide()
    {
        Door_Script door = Door(new Vector3(0, 0, 10), false);

        PressE();
        Assert.False(door.doorIsOpen);
        GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(0, 0, 2);
        PressE();
        Assert.InRange(door.transform.eulerAngles.y, 90, 150);
    }

    [Fact]
    public void DoorThatCannotCloseStaysOpenOnASecondE()
    {
        Door_Script door = Door(new Vector3(0, 0, -2), false);
        door.canCloseDoor = false;

        PressE();
        PressE();

        Assert.True(door.doorIsOpen);
    }

    [Fact]
    public void AutomaticDoorOpensWhenThePlayerComesNearAndClosesWhenTheyLeave()
    {
        Door_Script door = Door(new Vector3(0, 0, -10), true);

        Host.Run(0.5f);
        Assert.False(door.doorIsOpen);
        GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(0, 0, -3);
        Host.Run(1);
        Assert.True(door.doorIsOpen);
        Assert.True(door.transform.eulerAngles.y > 210);
        GameObject sound = GameObject.Find("One shot audio");
        Assert.Equal(door.transform.position, sound.transform.position);
        Assert.True(sound.GetComponent<AudioSource>().isPlaying);
        GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(0, 0, -10);
        Host.Step(1f / 60);
        Assert.False(door.doorIsOpen);
    }
}
