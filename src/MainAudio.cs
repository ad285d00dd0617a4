/*
 * Drives the attached AudioSource as shared music and scales any requested volume down to 15
 * percent of it.
 */
using UnityEngine;

public class MainAudio : Singleton<MainAudio> {

    public void Volume(float value)
    {
        audio.volume = value * 0.15f;
    }

    public void Play()
    {
        audio.Play();
    }

    public void Stop()
    {
        audio.Stop();
    }
}
