/*
 * Drives the crowd. On start, the crowd audio fades in from zero to half the saved effects volume
 * over 5 s. PlayCelebration plays the celebration animation once, then returns to a looping idle.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class FansManager : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;
    public AudioSource audioSource;

    private string CELEBRATION_ANIM = "celebrite";
    private string IDLE_ANIM = "Idle";

    void Start()
    {
        float volume = PlayerData.GetData().effectsVolume;
        LeanTween.value(gameObject, (float value) =>
        {
            audioSource.volume = value;
        }, 0, volume / 2f, 5f).setEaseInCubic();
    }

    public void PlayCelebration()
    {
        TrackEntry entry = skeletonAnimation.AnimationState.SetAnimation(0, CELEBRATION_ANIM, false);
        // A mix of zero cuts straight into the celebration; the Complete handler then blends into
        // idle over 0.1 s.
        entry.MixDuration = 0f;
        entry.Complete += (completedEntry) =>
        {
            TrackEntry idleEntry = skeletonAnimation.AnimationState.SetAnimation(0, IDLE_ANIM, true);
            idleEntry.MixDuration = 0.1f;
        };
    }

    void Update()
    {
        // Pressing F triggers a celebration by hand.
        if (Input.GetKeyDown(KeyCode.F))
        {
            PlayCelebration();
        }
    }
}
