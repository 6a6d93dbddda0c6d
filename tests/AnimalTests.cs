/*
 * Exercises the animal AI in a small scene. Animal builds the nav area, the player, five tagged
 * points around the origin and an animal whose Animation holds five 0.5 s clips. The tests then
 * drive the clock with Host.Step, Host.Run and RunUntil, and read the animal's state, its need
 * levels and hit points, its agent's destination and speed, and whether it has been destroyed.
 * Refill measures a need being topped up by watching for a rise of more than 10 within a single
 * frame.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class AnimalTests : SceneTest
{
    /// <summary>
    /// Every clip has the same 0.5 s length; only the looping flag differs, so hurt and die play
    /// once. Each clip is added to the Animation under its own name and then returned to fill the
    /// animal's field.
    /// </summary>
    static AnimationClip Clip(Animation animation, string name, bool looping)
    {
        AnimationClip clip = new AnimationClip { name = name, length = 0.5f, isLooping = looping };
        animation.AddClip(clip, name);
        return clip;
    }

    /// <summary>
    /// The point is named after its tag as well as tagged with it, so tests can fetch it with
    /// GameObject.Find, as the water and flee checks do.
    /// </summary>
    static GameObject Point(string tag, Vector3 position)
    {
        GameObject point = Spawn(tag, position);
        point.tag = tag;
        return point;
    }

    /// <summary>An animal at the origin facing +z, its points of interest around it, and the player.</summary>
    static CharacterAIAnimal Animal(Vector3 player)
    {
        NavArea(new Vector3(100, 10, 100));
        ExampleScene.Player(player);
        // Layout the tests depend on: wander 6 m to +x, food 8 m ahead, water 8 m behind, flee 30
        // m to -x and rest 20 m ahead.
        Point("wander", new Vector3(6, 0, 0));
        Point("food", new Vector3(0, 0, 8));
        Point("water", new Vector3(0, 0, -8));
        Point("flee", new Vector3(-30, 0, 0));
        Point("rest", new Vector3(0, 0, 20));
        GameObject go = Spawn("Animal", Vector3.zero);
        go.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        go.AddComponent<NavMeshAgent>();
        Animation animation = go.AddComponent<Animation>();
        CharacterAIAnimal animal = go.AddComponent<CharacterAIAnimal>();
        animal.idle = Clip(animation, "idle", true);
        animal.walk = Clip(animation, "walk", true);
        animal.run = Clip(animation, "run", true);
        animal.hurt = Clip(animation, "hurt", false);
        animal.die = Clip(animation, "die", false);
        return animal;
    }

    /// <summary>Runs until the level jumps up in one frame; returns the jump, less that frame's fall.</summary>
    static float Refill(System.Func<float> level, float rate)
    {
        // 1800 frames of 1/60 s cap the wait at 30 s. If no jump is seen the result is 0, which
        // fails the callers' checks for 70 or 30.
        for (int i = 0; i < 1800; i++)
        {
            float before = level();
            Host.Step(1f / 60);
            // The need also drains by rate/60 in the frame that refills it, so that amount is
            // added back. Example with a rate of 1 and a top-up of 70 from 30: the level reads
            // 99.983, and 69.983 + 1/60 gives 70.
            if (level() > before + 10) return level() - before + rate / 60;
        }
        return 0;
    }

    [Fact]
    public void ThirstyAnimalDrinksThenGoesToEat()
    {
        CharacterAIAnimal animal = Animal(new Vector3(0, 1, -60));
        Host.Step(1f / 60);
        animal.waterLevel = 50;
        animal.foodLevel = 50;

        Host.Run(1);
        // After 1 s, food has dropped by exactly one hungerRate to two decimals, so hunger drains
        // per second of game time.
        Assert.Equal(50 - animal.hungerRate, animal.foodLevel, 2);
        RunUntil(() => animal.state == CharacterAIAnimal.State.Drink);
        // The agent is sent to the water point's exact position.
        Assert.Equal(GameObject.Find("water").transform.position, animal.GetComponent<NavMeshAgent>().destination);
        // The top-up measured for water must be 70 to two decimals.
        Assert.Equal(70, Refill(() => animal.waterLevel, animal.thirstRate), 2);
        // Drinking lasts about 4 s after the refill: the state is still Drink at 3.9 s and has
        // become Eat by 4.1 s.
        Host.Run(3.9f);
        Assert.Equal(CharacterAIAnimal.State.Drink, animal.state);
        Host.Run(0.2f);
        Assert.Equal(CharacterAIAnimal.State.Eat, animal.state);
        // Eating tops food up by 30.
        Assert.Equal(30, Refill(() => animal.foodLevel, animal.hungerRate), 2);
    }

    [Fact]
    public void AnimalFleesFromAPlayerItSees()
    {
        // The player stands 25 m straight ahead of the animal, which faces +z.
        CharacterAIAnimal animal = Animal(new Vector3(0, 1, 25));
        GameObject.Find("PlayerCharacter/PlayerDetectionCollider").GetComponent<SphereCollider>().radius = 1.2f;

        Host.Run(0.5f);

        Assert.True(animal.playerInSight);
        Assert.Equal(CharacterAIAnimal.State.Flee, animal.state);
        // Fleeing uses runSpeed and heads for the flee point, 30 m to -x.
        Assert.Equal(animal.runSpeed, animal.GetComponent<NavMeshAgent>().speed);
        Assert.Equal(GameObject.Find("flee").transform.position, animal.GetComponent<NavMeshAgent>().destination);
    }

    [Fact]
    public void AnimalFleesFromAPlayerWithinHearingBehindIt()
    {
        // The player is 10 m behind the +z-facing animal; playerInSight stays false, so the flee
        // comes from hearing.
        CharacterAIAnimal animal = Animal(new Vector3(0, 1, -10));
        // Console output is captured so the arrival messages can be counted, and the old writer is
        // kept for restoring.
        System.IO.TextWriter stdout = System.Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetOut(log);

        Host.Run(0.5f);
        Assert.False(animal.playerInSight);
        Assert.Equal(CharacterAIAnimal.State.Flee, animal.state);
        // Arriving at the flee point is handled once, and the next goal is picked 4 s later.
        RunUntil(() => animal.state != CharacterAIAnimal.State.Flee);
        // The console is restored before the assertion, so a failed match does not leave output
        // redirected.
        System.Console.SetOut(stdout);
        // One regex match means the arrival message was written once, not on each frame of the
        // wait.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log.ToString(), "Reached FLEE point"));
    }

    [Fact]
    public void BulletHurtsAndStopsTheAnimalUntilItsHurtClipEnds()
    {
        CharacterAIAnimal animal = Animal(new Vector3(0, 1, -60));
        // The bullet starts 3 m behind the animal, moving +z at 20, and reaches it in about 0.15
        // s.
        Bullet("Bullet(Clone)", new Vector3(0, 1, -3), new Vector3(0, 0, 20));

        Host.Run(0.2f);
        // The hit leaves 90 hit points.
        Assert.Equal(90, animal.hitPoints);
        Assert.True(animal.GetComponent<NavMeshAgent>().isStopped);
        // The hurt clip is 0.5 s long, so 0.7 s after the shot the agent is moving again.
        Host.Run(0.5f);
        Assert.False(animal.GetComponent<NavMeshAgent>().isStopped);
    }

    [Fact]
    public void AnimalShotAtNoHitPointsDiesAndGoesFiveSecondsLater()
    {
        CharacterAIAnimal animal = Animal(new Vector3(0, 1, -60));
        // 10 hit points, the amount one bullet took in the previous test, so this shot kills.
        animal.hitPoints = 10;
        // Shot while it idles at its wander point, its next goal still due.
        Host.Run(1.5f);
        Bullet("Bullet(Clone)", new Vector3(0, 1, -3), new Vector3(0, 0, 20));

        Host.Run(0.2f);
        Assert.False(animal.GetComponent<NavMeshAgent>().enabled);
        Assert.False(animal.GetComponent<CapsuleCollider>().enabled);
        // The destination at death is saved to show later that nothing gives the corpse a new
        // goal.
        Vector3 destination = animal.GetComponent<NavMeshAgent>().destination;
        // The corpse still exists 4.9 s after the shot and is gone by 5.4 s. With the bullet
        // taking about 0.15 s to arrive, this brackets five seconds from death.
        Host.Run(4.7f);
        Assert.True(animal != null);
        // The corpse plays no clip after its die clip and sets its agent no new goal.
        Assert.False(animal.GetComponent<Animation>().isPlaying);
        Assert.Equal(destination, animal.GetComponent<NavMeshAgent>().destination);
        Host.Run(0.5f);
        // A destroyed Unity object compares equal to null.
        Assert.True(animal == null);
    }
}
