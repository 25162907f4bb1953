using UnityEngine;

public class AllEngineSounds : MonoBehaviour
{
    /// <summary>
    /// Silences the engine sounds: the AudioSources on this object and its children.
    /// </summary>
    public void DisableAllSounds()
    {
        foreach (AudioSource sound in GetComponentsInChildren<AudioSource>())
        {
            sound.Stop();
        }
    }
}
