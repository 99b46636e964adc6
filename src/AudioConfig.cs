/*
 * Asset holding the sweep and impact clips that the config context returns as config.audio.
 */
using UnityEngine;

public class AudioConfig : ScriptableObject
{
    public AudioClip Sweep;
    public AudioClip Impact;
}
