/*
 * Plays sound requests through the one AudioSource passed to the constructor. Each request is an
 * audio entity, and it is collected only once it has both a clip and a volume.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

/// <summary>
/// Plays each audio entity's clip once at its volume, then destroys the entity.
/// </summary>
public sealed class PlayAudioSystem : ReactiveSystem<AudioEntity>
{
    private readonly AudioSource _audioSource;

    public PlayAudioSystem(Contexts contexts, AudioSource audioSource) : base(contexts.audio)
    {
        _audioSource = audioSource;
    }

    protected override ICollector<AudioEntity> GetTrigger(IContext<AudioEntity> context)
    {
        return context.CreateCollector(AudioMatcher.AllOf(AudioMatcher.Audio, AudioMatcher.Volume));
    }

    protected override bool Filter(AudioEntity entity)
    {
        return entity.hasAudio && entity.hasVolume;
    }

    protected override void Execute(List<AudioEntity> entities)
    {
        foreach (var entity in entities)
        {
            // PlayOneShot lets several clips sound together on the one source without cutting each
            // other off.
            _audioSource.PlayOneShot(entity.audio.Value, entity.volume.Value);
            entity.Destroy();
        }
    }
}
