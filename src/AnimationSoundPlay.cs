/*
 * Plays the assigned AudioSource after multiplying its current volume by the global sound-effect
 * volume.
 */
using UnityEngine;

public class AnimationSoundPlay : MonoBehaviour {
    public AudioSource playSound;
    public void SoundPlay()
    {
        playSound.volume *= (float)GlobalObject.gSEVolume;
        playSound.Play();
    }
}
