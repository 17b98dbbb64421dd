// Stand-in for the AVProVideo plugin's RenderHeads.Media.AVProVideo.MediaPlayer (a video player, plain): opening GETs the video, playing runs a clock of STUB_VIDEO_SECONDS.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using PluginStubs;

namespace RenderHeads.Media.AVProVideo
{
    public enum ErrorCode
    {
        None = 0,
        LoadFailed = 100,
        DecodeFailed = 200
    }

    public class MediaPlayerEvent : UnityEvent<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>
    {
        public enum EventType
        {
            MetaDataReady,
            ReadyToPlay,
            Started,
            FirstFrameReady,
            FinishedPlaying,
            Closing,
            Error,
            SubtitleChange,
            Stalled,
            Unstalled,
            ResolutionChanged,
            StartedSeeking,
            FinishedSeeking,
            StartedBuffering,
            FinishedBuffering
        }
    }

    public interface IMediaControl
    {
        void Play();
        void Seek(float timeMs);
        bool IsPlaying();
        float GetCurrentTimeMs();
    }

    public interface IMediaInfo
    {
        float GetDurationMs();
    }

    /// <summary>
    /// Opening a URL GETs it through the routing on a worker thread (an error status or no answer
    /// raises Error with LoadFailed); a local path must exist. Once loaded: MetaDataReady and
    /// ReadyToPlay; the first Play: Started and FirstFrameReady; a later one: Started. The clock runs
    /// while playing and FinishedPlaying comes at the duration. Events are raised from Update.
    /// </summary>
    public class MediaPlayer : MonoBehaviour, IMediaControl, IMediaInfo
    {
        public enum FileLocation
        {
            AbsolutePathOrURL,
            RelativeToProjectFolder,
            RelativeToStreamingAssetsFolder,
            RelativeToDataFolder,
            RelativeToPersistentDataFolder
        }

        public FileLocation m_VideoLocation = FileLocation.RelativeToStreamingAssetsFolder;
        public string m_VideoPath;
        public bool m_AutoOpen = true;
        public bool m_AutoStart = true;
        /// <summary>
        /// This stub never reads the resample buffer size, whereas AVPro uses it to size the frame
        /// buffer it keeps when resampling is turned on.
        /// </summary>
        public int m_ResampleBufferSize = 5;

        MediaPlayerEvent events;
        readonly Queue<KeyValuePair<MediaPlayerEvent.EventType, ErrorCode>> pending = new Queue<KeyValuePair<MediaPlayerEvent.EventType, ErrorCode>>();
        int openId;
        bool loading;
        bool loaded;
        bool playing;
        bool finished;
        bool firstFrameShown;
        bool playWhenLoaded;
        float timeMs;
        float durationMs;

        public MediaPlayerEvent Events
        {
            get { return events ?? (events = new MediaPlayerEvent()); }
        }

        public IMediaControl Control
        {
            get { return this; }
        }

        public IMediaInfo Info
        {
            get { return this; }
        }

        void Start()
        {
            if (m_AutoOpen && !loading && !loaded && !string.IsNullOrEmpty(m_VideoPath))
            {
                // A Play asked for before this (a form's Display runs before Start) still counts.
                OpenVideoFromFile(m_VideoLocation, m_VideoPath, m_AutoStart || playWhenLoaded);
            }
        }

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            Reset();
            m_VideoLocation = location;
            m_VideoPath = path;
            playWhenLoaded = autoPlay;
            loading = true;
            int id = ++openId;
            Uri uri;
            if (Uri.TryCreate(path, UriKind.Absolute, out uri) && (uri.Scheme == "http" || uri.Scheme == "https"))
            {
                // A web URL is only fetched whole to see whether it answers, and no frames are
                // ever decoded here, whereas AVPro hands the URL to the platform's decoder and
                // streams it.
                PluginHttp.GetAsync(uri, response => Loaded(id, response.IsSuccess));
            }
            else
            {
                // RelativeToProjectFolder falls through to the path as given here, whereas AVPro
                // resolves it against the project folder.
                string file = location == FileLocation.RelativeToStreamingAssetsFolder ? Path.Combine(Application.streamingAssetsPath, path)
                    : location == FileLocation.RelativeToPersistentDataFolder ? Path.Combine(Application.persistentDataPath, path)
                    : location == FileLocation.RelativeToDataFolder ? Path.Combine(Application.dataPath, path)
                    : path;
                bool exists = File.Exists(file);
                StubMainThread.Post(() => Loaded(id, exists));
            }
            return true;
        }

        public void CloseVideo()
        {
            Reset();
            Raise(MediaPlayerEvent.EventType.Closing);
        }

        void Reset()
        {
            openId++;
            loading = loaded = playing = finished = firstFrameShown = playWhenLoaded = false;
            timeMs = durationMs = 0f;
        }

        void Loaded(int id, bool ok)
        {
            if (id != openId || this == null)
            {
                return;
            }
            loading = false;
            if (!ok)
            {
                Debug.LogWarning("[AVProVideo] cannot load " + m_VideoPath);
                Raise(MediaPlayerEvent.EventType.Error, ErrorCode.LoadFailed);
                return;
            }
            loaded = true;
            float seconds;
            // The duration is never read from the media as in AVPro: a missing, unparsable, zero
            // or negative setting gives 2 seconds, and a setting of 1.5 gives 1500 ms.
            if (!float.TryParse(Environment.GetEnvironmentVariable("STUB_VIDEO_SECONDS"), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds <= 0f)
            {
                seconds = 2f;
            }
            durationMs = seconds * 1000f;
            Raise(MediaPlayerEvent.EventType.MetaDataReady);
            Raise(MediaPlayerEvent.EventType.ReadyToPlay);
            if (playWhenLoaded)
            {
                Play();
            }
        }

        void Raise(MediaPlayerEvent.EventType type, ErrorCode code = ErrorCode.None)
        {
            pending.Enqueue(new KeyValuePair<MediaPlayerEvent.EventType, ErrorCode>(type, code));
        }

        void Update()
        {
            if (playing)
            {
                timeMs += Time.deltaTime * 1000f;
                if (timeMs >= durationMs)
                {
                    timeMs = durationMs;
                    playing = false;
                    finished = true;
                    Raise(MediaPlayerEvent.EventType.FinishedPlaying);
                }
            }
            while (pending.Count > 0)
            {
                KeyValuePair<MediaPlayerEvent.EventType, ErrorCode> e = pending.Dequeue();
                Events.Invoke(this, e.Key, e.Value);
            }
        }

        /// <summary>Before the video is loaded this only asks for it to play once loaded.</summary>
        public void Play()
        {
            if (!loaded)
            {
                playWhenLoaded = true;
                return;
            }
            if (playing)
            {
                return;
            }
            if (finished)
            {
                timeMs = 0f;
                finished = false;
            }
            playing = true;
            Raise(MediaPlayerEvent.EventType.Started);
            if (!firstFrameShown)
            {
                firstFrameShown = true;
                Raise(MediaPlayerEvent.EventType.FirstFrameReady);
            }
        }

        public void Pause()
        {
            playing = false;
            playWhenLoaded = false;
            // A play paused before its start reached the listeners never started.
            var kept = new List<KeyValuePair<MediaPlayerEvent.EventType, ErrorCode>>(pending);
            if (kept.RemoveAll(e => e.Key == MediaPlayerEvent.EventType.Started || e.Key == MediaPlayerEvent.EventType.FirstFrameReady) > 0)
            {
                firstFrameShown = firstFrameShown && !pending.Any(e => e.Key == MediaPlayerEvent.EventType.FirstFrameReady);
                pending.Clear();
                kept.ForEach(pending.Enqueue);
            }
        }

        /// <summary>Stops at the current time (AVPro's Stop does not rewind).</summary>
        public void Stop()
        {
            Pause();
        }

        public void Seek(float timeMs)
        {
            if (!loaded)
            {
                return;
            }
            Raise(MediaPlayerEvent.EventType.StartedSeeking);
            this.timeMs = Mathf.Clamp(timeMs, 0f, durationMs);
            finished = false;
            Raise(MediaPlayerEvent.EventType.FinishedSeeking);
        }

        public bool IsPlaying()
        {
            return playing;
        }

        public float GetCurrentTimeMs()
        {
            return timeMs;
        }

        public float GetDurationMs()
        {
            return durationMs;
        }
    }
}
