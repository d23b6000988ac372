/*
 * Runs a model's animation sequence and background sound. Awake finds an Animation on this object
 * or in the first child subtree that has one, and builds the default order: the entry clips cc_0,
 * cc_1, … followed by the looping idle clip dj_0 when it exists. The play methods record what they
 * queue in playingOrder, so JudgeAniListOrderIsLastOne can tell whether the last recorded clip is
 * playing. AfterModelUnTrackable stops the animation and the sound and clears that record.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 模型动画控制：默认顺序为入场动画 cc_0, cc_1, … 之后循环待机动画 dj_0
/// </summary>
public class GetModelCompent : MonoBehaviour
{
    public GameObject g_AnimationGameObj;
    public List<string> l_sColliderObjName = new List<string>();
    private Animation anim;
    private List<string> defaultOrder = new List<string>();
    private List<string> playingOrder = new List<string>();

    void Awake()
    {
        anim = GetComponent<Animation>();
        if (anim == null)
        {
            foreach (Transform child in transform)
            {
                anim = child.GetComponentInChildren<Animation>();
                if (anim != null)
                {
                    break;
                }
            }
        }
        if (anim != null)
        {
            g_AnimationGameObj = anim.gameObject;
            // Counting stops at the first missing number: with cc_0, cc_1 and cc_3, only cc_0 and
            // cc_1 are taken.
            for (int i = 0; anim["cc_" + i] != null; i++)
            {
                defaultOrder.Add("cc_" + i);
            }
            if (anim["dj_0"] != null)
            {
                defaultOrder.Add("dj_0");
                anim["dj_0"].wrapMode = WrapMode.Loop;
            }
        }
        // Inactive children are included, and names are appended to whatever the list already
        // holds.
        foreach (Collider item in GetComponentsInChildren<Collider>(true))
        {
            l_sColliderObjName.Add(item.gameObject.name);
        }
    }

    /// <summary>
    /// 从头播放默认顺序；single 时只播放第一个入场动画
    /// </summary>
    public void PlayAniDefaultOrderImmediate(bool single)
    {
        if (anim == null || defaultOrder.Count == 0)
        {
            return;
        }
        // With single, only the first clip is played; that is dj_0 when there are no cc clips.
        playingOrder = single ? defaultOrder.GetRange(0, 1) : new List<string>(defaultOrder);
        anim.Play(playingOrder[0]);
        for (int i = 1; i < playingOrder.Count; i++)
        {
            // CompleteOthers starts each queued clip only after the ones before it finish.
            anim.PlayQueued(playingOrder[i], QueueMode.CompleteOthers);
        }
    }

    /// <summary>
    /// 正在播放顺序中的最后一个动画，或没有动画在播放
    /// </summary>
    public bool JudgeAniListOrderIsLastOne()
    {
        if (anim == null || !anim.isPlaying || playingOrder.Count == 0)
        {
            return true;
        }
        // The order counts as finished when its last recorded clip is playing, or when nothing
        // plays at all.
        return anim.IsPlaying(playingOrder[playingOrder.Count - 1]);
    }

    public void PlayAnimationImmediate(string aniName, bool loop)
    {
        if (anim == null || anim[aniName] == null)
        {
            return;
        }
        anim[aniName].wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
        playingOrder = new List<string> { aniName };
        anim.Play(aniName);
    }

    public void PlayAnimation(string aniName)
    {
        if (anim == null || anim[aniName] == null)
        {
            return;
        }
        // Appending keeps the last-one check pointed at the newest queued clip.
        playingOrder.Add(aniName);
        anim.PlayQueued(aniName, QueueMode.CompleteOthers);
    }

    public void PlayBGMusic(bool loop, float volume)
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source == null)
        {
            return;
        }
        source.loop = loop;
        source.volume = volume;
        source.Play();
    }

    public void StopBGMusic()
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source != null)
        {
            source.Stop();
        }
    }

    /// <summary>
    /// 识别丢失后：停止动画和音乐，默认顺序回到开始
    /// </summary>
    public void AfterModelUnTrackable()
    {
        if (anim != null)
        {
            anim.Stop();
        }
        StopBGMusic();
        playingOrder.Clear();
    }
}
