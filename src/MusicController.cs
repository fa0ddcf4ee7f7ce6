/*
 * Plays the move-down, rotate and destroy clips as one-shots through a shared static instance,
 * each only while isAllowToPlay is set.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public static MusicController instance;
    public bool isAllowToPlay;
    public AudioClip _moveDown;
    public AudioClip _rotate;
    public AudioClip _destroy;
    bool isMuted;
    private void Awake()
    {
        // The first controller to wake becomes the shared instance; later ones stay active but
        // never replace it.
        if(instance==null)
        {
            instance = this;
        }
    }

    public void PlayMoveDown(Vector3 pos)
    {
        if(isAllowToPlay)
        {
            // The clip is placed at the main camera's position.
            AudioSource.PlayClipAtPoint(_moveDown, Camera.main.transform.position);
        }
    }
    public void PlayRotate(Vector3 pos)
    {
        if (isAllowToPlay)
        {
            AudioSource.PlayClipAtPoint(_rotate, Camera.main.transform.position);
        }
    }
    public void PlayDestroy(Vector3 pos)
    {
        if (isAllowToPlay)
        {
            AudioSource.PlayClipAtPoint(_destroy, Camera.main.transform.position);
        }
    }


}
