/*
 * Plays the panel's video as soon as it is shown, then ends the course module when playback
 * finishes. Display starts the MediaPlayer and binds MediaEventHandler to its events. Only
 * FinishedPlaying leads to any work: it calls PlayFinished, which stops the player, reports
 * completion to CourseManager and closes this panel through UIManager. The other listed event
 * types are ignored, and any type not listed is logged.
 */
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.Video;
using Logic;

public class CourseVideoHeadPanel : BaseUIForm
{
    public MediaPlayer mediaPlayer;
    public override void Display()
    {
        base.Display();
        mediaPlayer.Play();
        // Clearing the event's listeners first keeps repeated Display calls from stacking copies
        // of this handler, which would run PlayFinished more than once per finish.
        mediaPlayer.Events.RemoveAllListeners();
        mediaPlayer.Events.AddListener(MediaEventHandler);
    }

    private void MediaEventHandler(MediaPlayer player, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
    {
        switch (eventType)
        {
            case MediaPlayerEvent.EventType.Closing:
                break;
            case MediaPlayerEvent.EventType.Error:
                break;
            case MediaPlayerEvent.EventType.FirstFrameReady:
                break;
            case MediaPlayerEvent.EventType.MetaDataReady:
                break;
            case MediaPlayerEvent.EventType.ReadyToPlay:
                break;
            case MediaPlayerEvent.EventType.Started:
                break;
            case MediaPlayerEvent.EventType.FinishedPlaying:
                PlayFinished();
                break;
            case MediaPlayerEvent.EventType.StartedBuffering:
                break;
            case MediaPlayerEvent.EventType.FinishedBuffering:
                break;
            case MediaPlayerEvent.EventType.Stalled:
                break;
            case MediaPlayerEvent.EventType.Unstalled:
                break;
            case MediaPlayerEvent.EventType.StartedSeeking:
                break;
            case MediaPlayerEvent.EventType.FinishedSeeking:
                break;
            case MediaPlayerEvent.EventType.ResolutionChanged:
                break;
            case MediaPlayerEvent.EventType.SubtitleChange:
                break;
            // Only event types not named in the cases above reach this branch and get logged.
            default:
                Debug.Log(eventType);
                break;
        }
    }

    /// <summary>
    /// The player stops first. The module is then reported complete, and the panel closes last,
    /// under its UIConstant key.
    /// </summary>
    public void PlayFinished()
    {
        mediaPlayer.Stop();
        Logic.CourseManager.GetInstance().OnModuleComplete();
        UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.CourseVideoHeadPanel);
    }
}
