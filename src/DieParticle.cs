/*
 * Emits 30 particles whenever the pooled object is enabled, and returns the object to the pool
 * once the particles are no longer alive.
 */
using UnityEngine;

public class DieParticle : MonoBehaviour
{
    ParticleSystem m_Particle;
	void Awake ()
    {
        m_Particle = GetComponent<ParticleSystem>();
	}

    void OnEnable()
    {
        m_Particle.Emit(30);
    }
	
	void Update ()
    {
	    if (!m_Particle.IsAlive())
        {
            OnComplete();
        }
    }

    void OnComplete() {
        ObjectPoolManager.destroyPooled(gameObject);
    }

}
