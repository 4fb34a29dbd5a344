using UnityEngine;

public class PlayerSoundManager : MonoBehaviour
{
    //PlayerSoundManager manages all the player's sound

    //declare all the sound for a player
    public AudioSource audioSource;
    public AudioClip swingSound;
    public AudioClip hitSound1;
    public AudioClip hitSound2;
    public AudioClip hitSound3;
    public AudioClip blockSound;
    public AudioClip takeHitSound;
    public AudioClip bounceSound;
    public AudioClip downSound;
    public AudioClip dieSound;
    public AudioClip introSound1;
    public AudioClip introSound2;
    public AudioClip victorySound;
    public AudioClip superSound;
    public AudioClip fullSpecialBarSound;
    public AudioClip attackSound1;
    public AudioClip attackSound2;

    //Get the audioSource at the beginning
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    //PlaySoundOneShot is to play a sound
    public void PlaySoundOneShot(AudioClip sound)
    {
        //if there is a sound to be play
        if (sound != null)
        {

            //Play the sound once
            audioSource.PlayOneShot(sound);
        }
    }
}
