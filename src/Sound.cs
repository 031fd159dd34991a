/*
 * Serializable name and clip pair, with its AudioSource hidden from the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class Sound  {
    public string name;
    public AudioClip clip;

    [HideInInspector]
    public AudioSource source;
}
