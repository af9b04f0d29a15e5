/*
 * Scatters an insect particle swarm when a Player or Room collider enters its 2D trigger. Every
 * live particle gets an extra sideways-or-upward velocity and a short remaining lifetime, gravity
 * is changed, and emission stops. With rerunAfterTriggered, a coroutine waits rerunTime seconds,
 * restarts emission, restores the old gravity and re-arms the trigger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class InsectsSwarmTrigger : MonoBehaviour
{
    /// <summary>
    /// Zero or negative, so the scattered insects drift up rather than fall.
    /// </summary>
    [Range(-1f, 0f)]
    public float gravityOnChange;
    private ParticleSystem particles;
    
    private bool triggered;
    public float remainingTimeOfLivingParticle = 0.5f;
    public float swarmFlySpeed = 8;

    [Header("Rerun particles")]
    public bool rerunAfterTriggered;
    public float rerunTime = 10f;

    // Use this for initialization
    void Start()
    {
        particles = GetComponent<ParticleSystem>();
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (triggered)
        {
            return;
        }

        if (coll.tag == "Player" || coll.tag == "Room")
        {
            // The buffer is sized to maxParticles so GetParticles can return every live particle;
            // only the first numParticlesAlive entries are valid.
            ParticleSystem.Particle[] pars =
                new ParticleSystem.Particle[particles.main.maxParticles];
            int numParticlesAlive = particles.GetParticles(pars);

            for (int i = 0; i < numParticlesAlive; i++)
            {
                // X in -1..1 and Y in 0..1, normalized, so the push never points downward; it is
                // then scaled by swarmFlySpeed.
                Vector3 randomVelocity = new Vector3(UnityEngine.Random.Range(-1f, 1f), 
                    UnityEngine.Random.Range(0f, 1f)).normalized;
                pars[i].velocity += randomVelocity * swarmFlySpeed;
                pars[i].remainingLifetime = remainingTimeOfLivingParticle;
            }

            var main = particles.main;
            // Saved before the overwrite so waitForRevive can restore it.
            var prevGrav = main.gravityModifierMultiplier;
            main.gravityModifier = gravityOnChange;
            
            particles.Stop();
            // Stop halts emission, and writing the edited copies back is what applies the new
            // velocities and lifetimes to the particles already alive.
            particles.SetParticles(pars, numParticlesAlive);
            triggered = true;

            if (rerunAfterTriggered)
            {
                StartCoroutine(waitForRevive(prevGrav, main));
            }
        }
    }

    IEnumerator waitForRevive(float g, ParticleSystem.MainModule p)
    {
        yield return new WaitForSeconds(rerunTime);
        particles.Play();
        triggered = false;
        p.gravityModifier = g;
    }
}
