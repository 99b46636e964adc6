/*
 * Component indices, entity accessors and matchers for the audio context, where each entity
 * carries a clip and an optional volume. The context has no unique components and no events.
 */
using Entitas;
using UnityEngine;
using L = AudioComponentsLookup;

// Entitas generated code for the audio context, by hand in a compact form: the members that the game calls.

public static class AudioComponentsLookup
{
    public const int Audio = 0, Volume = 1;
    /// <summary>
    /// The two component indices fill both slots.
    /// </summary>
    public const int TotalComponents = 2;
}

public sealed partial class AudioEntity : Entity
{
    public AudioComponent audio => (AudioComponent)GetComponent(L.Audio);
    public bool hasAudio => HasComponent(L.Audio);
    /// <summary>
    /// Entitas throws if the entity already has a clip, so each sound entity gets exactly one
    /// AddAudio call.
    /// </summary>
    public void AddAudio(AudioClip newValue) => AddComponent(L.Audio, new AudioComponent { Value = newValue });

    public VolumeComponent volume => (VolumeComponent)GetComponent(L.Volume);
    public bool hasVolume => HasComponent(L.Volume);
    public void AddVolume(float newValue) => AddComponent(L.Volume, new VolumeComponent { Value = newValue });
}

public sealed partial class AudioContext : Context<AudioEntity>
{
    public AudioContext() : base(L.TotalComponents, () => new AudioEntity()) { }
}

public sealed class AudioMatcher
{
    /// <summary>
    /// Combines matchers, so AllOf(Audio, Volume) matches only entities that have both a clip and a
    /// volume.
    /// </summary>
    public static IAllOfMatcher<AudioEntity> AllOf(params IMatcher<AudioEntity>[] matchers) => Matcher<AudioEntity>.AllOf(matchers);

    public static IMatcher<AudioEntity> Audio { get; } = Matcher<AudioEntity>.AllOf(L.Audio);
    public static IMatcher<AudioEntity> Volume { get; } = Matcher<AudioEntity>.AllOf(L.Volume);
}
