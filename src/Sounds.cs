/*
 * Plays the button or check clip once through one AudioSource, over anything it is already
 * playing.
 */
using UnityEngine;

public class Sounds : MonoBehaviour
{
    public AudioSource _AudioSource;

    public AudioClip _ButtonClip;

    public AudioClip _CheckClip;

    public void PlaySound()
    {
        _AudioSource.PlayOneShot(_ButtonClip);
    }

    public void PlayCheck()
    {
        _AudioSource.PlayOneShot(_CheckClip);
    }
}
