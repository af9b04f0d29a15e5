/*
 * Replays its ParticleSystem at random intervals: a countdown drawn from minTime..maxTime ticks
 * down each frame, and when it reaches zero the system plays and a new interval is drawn.
 */
using UnityEngine;

public class ParticlesRandomBurst : MonoBehaviour
{
    public float minTime;
    public float maxTime;

    private float time;
    private ParticleSystem particles;
    
    // Use this for initialization
    void Start()
    {
        particles = GetComponent<ParticleSystem>();
        time = getRandomTime();
    }

    // Update is called once per frame
    void Update()
    {
        time -= Time.deltaTime;

        if (time <= 0)
        {
            particles.Play();
            time = getRandomTime();
        }
    }

    float getRandomTime()
    {
        return Random.Range(minTime, maxTime);
    }
}
