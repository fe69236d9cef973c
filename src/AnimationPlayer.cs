/*
 * Static helpers that play Spine animations. The SkeletonAnimation overload queues a one-shot
 * animation on track 0 and clears the skeleton's state when it completes. The SkeletonGraphic
 * overload plays a path under BASE_FOLDER and then loops the shop idle animation.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;

public class AnimationPlayer
{
    public static void PlayAnimation(SkeletonAnimation skeletonAnimation, string animationName)
    {
        skeletonAnimation.AnimationState.AddAnimation(0, animationName, false, 0).Complete +=
            entry => { skeletonAnimation.ClearState(); };
    }

    public static void PlayAnimation(SkeletonGraphic skeletonAnimation, string animationName, bool force = true)
    {
        string baseFolder = Animation.BASE_FOLDER;
        string animationNameWithFolder = baseFolder + "/" + animationName;

        // With force off, an animation that is not the shop idle and still has tracks is left
        // running, and the method returns without playing the requested one.
        if (!force && skeletonAnimation.AnimationState.ToString() != (baseFolder + "/" + Animation.IDLE_SHOP) &&
            skeletonAnimation.AnimationState.Tracks.Count != 0)
        {
            if (skeletonAnimation.AnimationState.ToString().EndsWith(Animation.IDLE_SHOP))
                skeletonAnimation.AnimationState.SetAnimation(0, baseFolder + "/" + Animation.IDLE_SHOP, true)
                    .MixDuration =
                    0;
            return;
        }

        // The tracks are cleared first, so the new animation replaces whatever was on track 0.
        skeletonAnimation.AnimationState.ClearTracks();
        var trackEntry = skeletonAnimation.AnimationState.SetAnimation(0, animationNameWithFolder, false);
        trackEntry.MixTime = 1;
        trackEntry.Complete += entry =>
        {
            skeletonAnimation.AnimationState.SetAnimation(0, baseFolder + "/" + Animation.IDLE_SHOP, true);
        };
    }
}
