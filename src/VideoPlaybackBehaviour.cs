/*
 * Wraps a VideoPlayerHelper for one object. PlayFirst loads a path, applies looping, and can
 * stretch the local z scale to the video's height-to-width ratio, then plays when AutoPlay is set.
 * Update restarts a looping video that has reached its end.
 */
using UnityEngine;

/// <summary>
/// 在物体上播放视频（通过手机的视频播放器）
/// </summary>
public class VideoPlaybackBehaviour : MonoBehaviour
{
    public bool AutoPlay = true;
    public bool m_isLoopPlay = false;
    public bool isScaleToFitTargetSize = true;
    private VideoPlayerHelper player = new VideoPlayerHelper();
    private string curPath = string.Empty;

    /// <summary>
    /// 视频的高宽比
    /// </summary>
    public float aspect
    {
        get
        {
            // A width of 0 gives 1 rather than a division by zero.
            if (player.GetVideoWidth() == 0)
            {
                return 1f;
            }
            return (float)player.GetVideoHeight() / player.GetVideoWidth();
        }
    }

    public void PlayFirst(string path, bool fullScreen)
    {
        curPath = path;
        if (!player.Load(path))
        {
            // After a failed load, scale and playback are unchanged, though curPath still holds
            // the path.
            return;
        }
        player.Looping = m_isLoopPlay;
        if (isScaleToFitTargetSize)
        {
            // z becomes x times height/width, e.g. x 2 with a 1280x720 video gives z 1.125. y is
            // kept.
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.x * aspect);
        }
        if (AutoPlay)
        {
            player.Play(fullScreen, 0f);
        }
    }

    public void ReloadPlay(string path, bool fullScreen)
    {
        player.Unload();
        PlayFirst(path, fullScreen);
    }

    public void PauseVideo()
    {
        player.Pause();
    }

    public void StopVideo()
    {
        player.Stop();
    }

    void Update()
    {
        if (m_isLoopPlay && player.GetStatus() == VideoPlayerHelper.MediaState.REACHED_END)
        {
            player.Play(false, 0f);
        }
    }

    void OnDestroy()
    {
        player.Unload();
    }
}
