/*
 * Destroys its GameObject once the attached ParticleSystem's duration has passed after Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AutoDestroyParticleSystem : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        var ps = GetComponent<ParticleSystem>();
        Destroy(gameObject, ps.duration);
    }
}
