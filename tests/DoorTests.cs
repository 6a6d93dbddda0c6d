using UnityEngine;
using Xunit;

public class DoorTests : SceneTest
{
    [Fact]
    public void AutomaticDoorOpensWhenThePlayerComesNearAndPlaysItsSound()
    {
        GameObject player = ExampleScene.Player(new Vector3(0, 0, -10));
        GameObject door = Spawn("Door", Vector3.zero);
        door.transform.eulerAngles = new Vector3(0, 180, 0);
        Door_Script script = door.AddComponent<Door_Script>();
        script.doorOpensAutomatically = true;
        script.DoorSound = new AudioClip("Door", 2);

        Host.Run(0.5f);
        Assert.False(script.doorIsOpen);
        player.transform.position = new Vector3(0, 0, -3);
        Host.Run(1);

        Assert.True(script.doorIsOpen);
        Assert.True(door.transform.eulerAngles.y > 210);
        GameObject sound = GameObject.Find("One shot audio");
        Assert.Equal(door.transform.position, sound.transform.position);
        Assert.True(sound.GetComponent<AudioSource>().isPlaying);
    }
}
