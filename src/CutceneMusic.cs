using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CutceneMusic : MonoBehaviour
{
    public float time;
    private AudioSource audioSource;
    public bool active;
    public void Play()
    {
        audioSource.Play();
    }

    public void Stop()
    {
        audioSource.Stop();
    }
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!active) return;
        // Counts down only while active, and plays once when time crosses zero. A time starting at
        // zero or below never auto-plays.
        if (time > 0)
        {
            time -= Time.deltaTime;
            if (time <=0)
            {
                Play();
            }
            
        }
    }
}
