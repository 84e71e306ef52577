/*
 * Starts the assigned particle system. Both overloads do the same thing, so events can call it
 * with or without a string argument.
 */
using UnityEngine;

public class PlayParticleOnEvent : MonoBehaviour {
    [SerializeField] ParticleSystem _particleSystem;

    public void PlayParticle() {

        _particleSystem.Play();
    }

    public void PlayParticle(string input) {

        _particleSystem.Play();
    }
}
