/*
 * Checks three audio components on their own: one that ties an AudioSource's pitch to
 * Time.timeScale, one that starts an ambience clip after a delay, and one that sets a guard's
 * low-pass cutoff and volume depending on the player's height. Each test builds its objects,
 * advances the clock and reads the source or the filter directly.
 */
using UnityEngine;
using Xunit;

public class AudioTests : SceneTest
{
    [Fact]
    public void TimePitcherFollowsTheTimeScale()
    {
        GameObject go = Spawn("Music", Vector3.zero);
        AudioSource audio = go.AddComponent<AudioSource>();
        go.AddComponent<AudioSourceTimePitcher>();
        // A scale other than 1, so a pitch of 0.3 can only have come from the pitcher.
        Time.timeScale = 0.3f;

        Host.Step(1f / 60);

        Assert.Equal(0.3f, audio.pitch);
    }

    [Fact]
    public void AmbiencePlaysAfterAOneSecondDelay()
    {
        GameObject go = Spawn("Ambience", Vector3.zero);
        AudioSource audio = go.AddComponent<AudioSource>();
        audio.clip = new AudioClip("Wind", 10);
        go.AddComponent<Audio_AmbiencePlayer>();

        // 0.9 s is just short of the one-second delay and 1.1 s is just past it.
        Host.Run(0.9f);
        Assert.False(audio.isPlaying);
        Host.Run(0.2f);
        Assert.True(audio.isPlaying);
    }

    [Fact]
    public void GuardAudioIsMuffledWhenThePlayerIsOnAnotherLevel()
    {
        ExampleScene.LightMeterObject(0);
        GameObject player = ExampleScene.Player(new Vector3(0, 1, -20));
        CharacterAIGuard guard = ExampleScene.Guard(Vector3.zero);
        AudioLowPassFilter lowPass = guard.gameObject.AddComponent<AudioLowPassFilter>();
        CustomAudioFilter filter = guard.gameObject.AddComponent<CustomAudioFilter>();

        Host.Run(0.2f);
        Assert.Equal(filter.lowPassOpenHz, lowPass.cutoffFrequency);
        Assert.Equal(filter.audioVolumeOpen, guard.GetComponent<AudioSource>().volume);
        // Raising the player 8 m, while the guard stays at height 0, switches the filter to its
        // closed values.
        player.transform.position = new Vector3(0, 8, -20);
        Host.Run(0.2f);
        Assert.Equal(filter.lowPassClosedHz, lowPass.cutoffFrequency);
        Assert.Equal(filter.audioVolumeClosed, guard.GetComponent<AudioSource>().volume);
    }
}
