/*
 * Tests small scene effects, one component at a time: a blood splat that is destroyed after a
 * delay, destruction by chance at 0 and 100 percent, objects switched on at startup, tagged
 * descendants hidden by distance, a light that jitters within bounds, a turntable, and the fog
 * colour. Each test spawns an object, adds the component, advances the clock and checks the scene.
 */
using UnityEngine;
using Xunit;

public class EffectsTests : SceneTest
{
    [Fact]
    public void BloodSplatIsDestroyedAfterThreeSeconds()
    {
        GameObject splat = Spawn("BloodSplat", Vector3.zero);
        splat.AddComponent<BloodSplat>();

        // Still alive at 2.9 s and gone by 3.1 s.
        Host.Run(2.9f);
        Assert.True(splat != null);
        Host.Run(0.2f);
        Assert.True(splat == null);
    }

    [Fact]
    public void ChanceOfDestroyZeroNeverAndHundredAlwaysDestroys()
    {
        // Twenty of each, so the random roll is tried many times: 0 must never destroy and 100
        // must always destroy.
        GameObject[] kept = new GameObject[20], gone = new GameObject[20];
        for (int i = 0; i < 20; i++)
        {
            kept[i] = Spawn("Kept", Vector3.zero);
            kept[i].AddComponent<ChanceOfDestroy>().chanceOfDestroy = 0;
            gone[i] = Spawn("Gone", Vector3.zero);
            gone[i].AddComponent<ChanceOfDestroy>().chanceOfDestroy = 100;
        }

        Host.Step(1f / 60);

        Assert.All(kept, go => Assert.True(go != null));
        Assert.All(gone, go => Assert.True(go == null));
    }

    [Fact]
    public void EnableObjectsOnStartupActivatesItsObjectsInAwake()
    {
        GameObject menu = Spawn("Menu", Vector3.zero);
        // The target starts inactive, so only the component can have made it active.
        menu.SetActive(false);
        Spawn("Startup", Vector3.zero).AddComponent<EnableObjectsOnStartup>().objectsToWakeUp = new[] { menu };

        Host.Step(1f / 60);

        Assert.True(menu.activeInHierarchy);
    }

    [Fact]
    public void LODOutShowsTaggedDescendantsWithinItsDistanceOnly()
    {
        GameObject player = ExampleScene.Player(new Vector3(0, 0, 100));
        GameObject room = Spawn("Room", Vector3.zero), prop = Spawn("Prop", Vector3.zero), shelf = Spawn("Shelf", Vector3.zero), cup = Spawn("Cup", Vector3.zero);
        // prop and cup are tagged and shelf is not. cup hangs under shelf, so it is a grandchild,
        // and reaching it needs a search below the direct children.
        prop.tag = cup.tag = "LODOut";
        prop.transform.parent = shelf.transform.parent = room.transform;
        cup.transform.parent = shelf.transform;
        room.AddComponent<LODOut>();

        Host.Run(0.5f);
        // At 100 m the tagged objects are hidden and the untagged shelf is left alone; at 50 m
        // they show again.
        Assert.False(prop.activeSelf);
        Assert.False(cup.activeSelf);
        Assert.True(shelf.activeSelf);
        player.transform.position = new Vector3(0, 0, 50);
        Host.Run(0.5f);
        Assert.True(prop.activeSelf);
        Assert.True(cup.activeSelf);
    }

    [Fact]
    public void FlickerBobMovesAroundWithinItsOffsetOfTheStart()
    {
        GameObject light = Spawn("Torch", new Vector3(1, 2, 3));
        FlickerBob bob = light.AddComponent<FlickerBob>();
        bob.flickerOffsetAmount = 0.5f;
        bob.timerDelay = 0.2f;
        Vector3 previous = light.transform.position;
        float moved = 0;

        for (int i = 0; i < 120; i++)
        {
            Host.Step(1f / 60);
            Vector3 offset = light.transform.position - new Vector3(1, 2, 3);
            // Each axis separately stays within 0.5 of the start, so the bound is a box, not a
            // sphere.
            Assert.True(Mathf.Abs(offset.x) <= 0.5f && Mathf.Abs(offset.y) <= 0.5f && Mathf.Abs(offset.z) <= 0.5f);
            moved += Vector3.Distance(previous, light.transform.position);
            previous = light.transform.position;
        }
        // More than 1 m of total path over 120 frames shows it keeps moving.
        Assert.True(moved > 1);
    }

    [Fact]
    public void ObjectTurntableTurnsEachFrame()
    {
        ObjectTurntable turntable = Spawn("Turntable", Vector3.zero).AddComponent<ObjectTurntable>();
        turntable.turntableRotation = new Vector3(0, 2, 0);

        for (int i = 0; i < 10; i++) Host.Step(1f / 30);

        // Ten frames of 1/30 s at 2 give 20 degrees, so the turn is per frame. A rate of 2 per
        // second would have given only 0.67.
        Assert.Equal(20, turntable.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void FogControllerSetsTheFogColour()
    {
        Spawn("Fog", Vector3.zero).AddComponent<FogController>().fogColor = new Color(0.2f, 0.3f, 0.4f);

        Host.Step(1f / 60);

        Assert.Equal(new Color(0.2f, 0.3f, 0.4f), RenderSettings.fogColor);
    }
}
