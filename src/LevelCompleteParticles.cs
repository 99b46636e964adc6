/*
 * Plays every assigned particle system in a short burst after each level completion, through a
 * listener entity created in Awake and destroyed with the object.
 */
using DG.Tweening;
using UnityEngine;

public class LevelCompleteParticles : MonoBehaviour, IAnyLevelCompleteListener {
    [SerializeField]
    private ParticleSystem[] _particleSystems;
    private GameEntity _listener;

    public void OnAnyLevelComplete(GameEntity entity)
    {
        // Starts at 0.7 s and stops at 1.5 s, so emission lasts about 0.8 s regardless of time
        // scale.
        DOVirtual.DelayedCall(.7f, () =>
        {
            foreach (var ps in _particleSystems)
            {
                ps.Play();
            }
            
        }, true);
        DOVirtual.DelayedCall(1.5f, () =>
        {
            foreach (var ps in _particleSystems)
            {
                ps.Stop();
            }
        }, true);
    } 

    void Awake() {
        _listener = Contexts.sharedInstance.game.CreateEntity();
        _listener.AddAnyLevelCompleteListener(this);
    }

    void OnDestroy() {
        _listener.Destroy();
    }
}
