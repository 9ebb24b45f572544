/*
 * Starts the assigned particle system when ParticlePlay is called.
 */
using UnityEngine;

public class UIParticlePlay : MonoBehaviour {
    public ParticleSystem par;

    public void ParticlePlay()
    {
        par.Play();
    }
}
