/*
 * Exposes a tile's particle system and renderer and can switch the renderer to a tutorial
 * material.
 */
using UnityEngine;

public class ShapeTileView : MonoBehaviour
{
	[SerializeField] private ParticleSystem _particleSystem;
	[SerializeField] private Renderer _renderer;
	[SerializeField] private Material _tutorialMaterial;

	public ParticleSystem ParticleSystem => _particleSystem;
	public Renderer Renderer => _renderer;

	public void SetTutorialMaterial()
	{
		_renderer.material = _tutorialMaterial;
	}
}
