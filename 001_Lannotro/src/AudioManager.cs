using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound objects (an object carrying AudioSources) for the game: a sound is placed where its owner
/// is, played at the given pitch and removed once all of its sources have finished.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private readonly List<GameObject> _playing = new List<GameObject>();

    public void PlaySoundObj(GameObject soundObj, GameObject owner, float pitch)
    {
        soundObj.transform.SetParent(transform, false);
        if (owner != null)
        {
            soundObj.transform.position = owner.transform.position;
        }
        foreach (AudioSource source in soundObj.GetComponentsInChildren<AudioSource>())
        {
            source.pitch = pitch;
            source.Play();
        }
        _playing.Add(soundObj);
    }

    void Update()
    {
        for (int i = _playing.Count - 1; i >= 0; i--)
        {
            GameObject go = _playing[i];
            bool done = go == null;
            if (!done)
            {
                done = true;
                foreach (AudioSource source in go.GetComponentsInChildren<AudioSource>())
                {
                    if (source.isPlaying) done = false;
                }
            }
            if (done)
            {
                _playing.RemoveAt(i);
                if (go != null) Destroy(go);
            }
        }
    }
}
