/*
 * Static helpers that address an Animation's clips by their position in its state enumeration.
 * SetAnimation puts a new clip at an index by removing the clip there and all later ones, adding
 * the new clip, then re-adding the later clips.
 */
using UnityEngine;

public class NgAnimation
{
    public static AnimationClip SetAnimation(Animation tarAnimation, int tarIndex, AnimationClip srcClip)
    {
        int nCount = 0;
        AnimationClip tarClip = null;

        // The array is sized count - tarIndex + 1, so the extra slots stay null and are skipped
        // below. For example, with 5 clips and tarIndex 1, clips 2–4 fill slots 0–2 and slots 3–4
        // stay null.
        AnimationClip[] clips = new AnimationClip[tarAnimation.GetClipCount() - tarIndex + 1];
        foreach (AnimationState state in tarAnimation)
        {
            if (tarIndex == nCount)
            {
                tarClip = state.clip;
            }
            if (tarIndex < nCount)
            {
                clips[nCount - tarIndex - 1] = state.clip;
            }
            ++nCount;
        }

        if (tarClip != null)
            tarAnimation.RemoveClip(tarClip);
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i] != null)
                tarAnimation.RemoveClip(clips[i]);
        }

        tarAnimation.AddClip(srcClip, srcClip.name);
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i] != null)
                tarAnimation.AddClip(clips[i], clips[i].name);
        }
       
        return srcClip;
    }


    //通过下标获取Animation的动画
    public static AnimationState GetAnimationByIndex(Animation anim, int nIndex)
    {
        int nCount = 0;
        // Returns null when nIndex is negative or not below the clip count.
        foreach (AnimationState state in anim)
        {
            if (nCount == nIndex)
            {
                return state;
            }
            ++nCount;
        }
        return null;
    }
}
