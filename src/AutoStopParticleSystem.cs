/*
 * Starts a coroutine in Start that pauses the attached ParticleSystem 0.2 seconds before its
 * duration ends, leaving its particles frozen on screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoStopParticleSystem : MonoBehaviour {

    private ParticleSystem particleSystem;

    // Use this for initialization
    void Start()
    {
        particleSystem = GetComponent<ParticleSystem>();
        StartCoroutine(Stop());
    }

    IEnumerator Stop()
    {

        yield return new WaitForSeconds(particleSystem.duration - 0.2f);
        particleSystem.Pause();
    }
}
