/*
 * Destroys its GameObject one second after the particle system's duration has passed.
 */
using UnityEngine;

public class DestroyParticle : MonoBehaviour {
    void Start()
    {
        Destroy(gameObject, GetComponent<ParticleSystem>().duration + 1);
    }


	void Update () {
	}
}
