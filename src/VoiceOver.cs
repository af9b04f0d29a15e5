/*
 * Plays, stops and reports the clip length of this object's AudioSource, which Awake caches, so
 * calls made before Awake runs find no source.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class VoiceOver : MonoBehaviour
{
    public int id;
    private AudioSource audioSource;

    public void Play()
    {
        // Volume is reset to 0.6 on every play.
        audioSource.volume = 0.6f;
        audioSource.Play();
    }

    public float Duratuion()
    {
        return audioSource.clip.length;
    }
    public void Stop()
    {
        audioSource.Stop();
    }
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
