using UnityEngine;

public class ShowParticleAndWeapon : MonoBehaviour
{
    //ShowParticleAndWeapon is to show corresponding particle and weapon according to players' animation/action

    //Allow players to decide whether to add weapon or not
    public bool hasWeapon;

    //declare all the particle
    public GameObject leftHandParticle;
    public GameObject rightHandParticle;
    public GameObject leftFootParticle;
    public GameObject rightFootParticle;
    public GameObject specialMoveParticle;
    public GameObject superAttackParticle;
    public GameObject weapon;

    //declare all the animation that related with particle
    public string[] leftHandAnimations;
    /// <summary>
    /// Like leftHandAnimations, each of these arrays must hold at least five state names, because
    /// indices 0 to 4 are read every frame and a shorter array throws; any entries past the fifth
    /// are ignored.
    /// </summary>
    public string[] rightHandAnimations;
    public string[] leftFootAnimations;
    public string[] rightFootAnimations;
    public string[] weaponAnimations;

    //get animator
    Animator playerAnimator;

    //Get the Animator at the beginning; close all the particle and weapon
    void Start()
    {
        // An Animator must sit on this same GameObject, and every particle and the weapon must be
        // assigned, or these calls throw.
        playerAnimator = GetComponent<Animator>();
        leftHandParticle.SetActive(false);
        rightHandParticle.SetActive(false);
        leftFootParticle.SetActive(false);
        rightFootParticle.SetActive(false);
        // The special move and super attack particles are only hidden here; nothing in this class
        // turns them on.
        specialMoveParticle.SetActive(false);
        superAttackParticle.SetActive(false);
        weapon.SetActive(false);
    }

    //isPlaying check whether the animation is playing
    private bool isPlaying(string animation1, string animation2, string animation3, string animation4, string animation5)
    {
        //if any one of the animation is playing, return true
        if (playerAnimator.GetCurrentAnimatorStateInfo(0).IsName(animation1) ||
            playerAnimator.GetCurrentAnimatorStateInfo(0).IsName(animation2) ||
            playerAnimator.GetCurrentAnimatorStateInfo(0).IsName(animation3) ||
            playerAnimator.GetCurrentAnimatorStateInfo(0).IsName(animation4) ||
            playerAnimator.GetCurrentAnimatorStateInfo(0).IsName(animation5))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //Update is also called every frame to check each animation
    private void Update()
    {
        //check the hand and foot particles, and the weapon if this player has one
        CheckWeaponAndParticle();
    }

    //CheckWeaponAndParticle is to check which hand, foot and weapon animations are playing
    private void CheckWeaponAndParticle()
    {
        //if the animation is playing, set the corresponding particle to true
        if (isPlaying(rightHandAnimations[0], rightHandAnimations[1], rightHandAnimations[2], rightHandAnimations[3], rightHandAnimations[4]))
        {
            rightHandParticle.SetActive(true);
        }
        else
        {
            rightHandParticle.SetActive(false);
        }

        if(isPlaying(leftHandAnimations[0], leftHandAnimations[1], leftHandAnimations[2], leftHandAnimations[3], leftHandAnimations[4]))
        {
            leftHandParticle.SetActive(true);
        }
        else
        {
            leftHandParticle.SetActive(false);
        }

        if (isPlaying(rightFootAnimations[0], rightFootAnimations[1], rightFootAnimations[2], rightFootAnimations[3], rightFootAnimations[4]))
        {
            rightFootParticle.SetActive(true);
        }
        else
        {
            rightFootParticle.SetActive(false);
        }

        if (isPlaying(leftFootAnimations[0], leftFootAnimations[1], leftFootAnimations[2], leftFootAnimations[3], leftFootAnimations[4]))
        {
            leftFootParticle.SetActive(true);
        }
        else
        {
            leftFootParticle.SetActive(false);
        }

        // hasWeapon is tested first, so weaponAnimations is not read when it is false, but weapon
        // is still deactivated every frame and must be assigned.
        if (hasWeapon && isPlaying(weaponAnimations[0], weaponAnimations[1], weaponAnimations[2], weaponAnimations[3], weaponAnimations[4]))
        {
            weapon.SetActive(true);
        }
        else
        {
            weapon.SetActive(false);
        }

    }

}
