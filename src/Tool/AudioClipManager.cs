/*
 * Plays sounds by code, resolving each code to a clip registered through AddClipToDic or else to a
 * resource path loaded from a JSON text asset at construction. Play reuses an AudioSource from a
 * stack pool or creates a new one, then tracks it by code in playingAudioDic. One-shots go back to
 * the pool when a DOTween timer ends, while loops stay tracked until StopPlay. The constructor
 * subscribes PlayLoop, StopPlay and PlayOnce to notifications, and Destroy unsubscribes them and
 * destroys every source object it created.
 */
using Core;
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tool
{
    public class AudioClipManager : Singleton<AudioClipManager>
    {
        protected float Min;
        protected float Max = 1f;
        /// <summary>
        /// Maps an audio code to a Resources path; filled once by LoadJson.
        /// </summary>
        private Dictionary<string, string> audioPathDic = new Dictionary<string, string>();
        /// <summary>
        /// Clips registered in code; Play checks these before audioPathDic, so a registered clip
        /// overrides a path with the same code.
        /// </summary>
        private Dictionary<string, AudioClip> auidoClipDic = new Dictionary<string, AudioClip>();
        /// <summary>
        /// The one source tracked per code while it plays; a second play of a code already present
        /// is not added.
        /// </summary>
        private Dictionary<string, AudioSource> playingAudioDic = new Dictionary<string, AudioSource>();
        /// <summary>
        /// Every source ever created, pooled or playing, so Destroy can remove all their
        /// GameObjects.
        /// </summary>
        private List<AudioSource> audioList = new List<AudioSource>();
        /// <summary>
        /// Volume used for looped sounds started through PlayLoop.
        /// </summary>
        private float factor;
        /// <summary>
        /// Idle sources waiting for reuse; sources are pushed by StopPlay and by the one-shot
        /// completion tween.
        /// </summary>
        private Stack<AudioSource> AudioSourcePool = new Stack<AudioSource>();
        private const string FormsPathsJson = "Text/BallGravityPathJson";

        public AudioClipManager()
        {
            this.LoadJson();
            // Loops therefore play at 0.4 volume while one-shots play at 1.
            this.factor = 0.4f;
            Singleton<Notification>.getSingleton().AddObserver(GameConstant.AUDIO_CLIP_PLAY_LOOP_START, this.PlayLoop);
            Singleton<Notification>.getSingleton().AddObserver(GameConstant.AUDIO_CLIP_PLAY_LOOP_END, this.StopPlay);
            Singleton<Notification>.getSingleton().AddObserver(GameConstant.AUDIO_CLIP_PlAY_ONCE, this.PlayOnce);
        }

        private void LoadJson()
        {
            // Loads only while the map is empty, so a second call does nothing once paths exist.
            if (this.audioPathDic.Count == 0)
            {
                TextAsset asset = Resources.Load("Text/BallGravityPathJson") as TextAsset;
                if (asset == null)
                {
                    return;
                }
                string text = asset.text;
                if (!string.IsNullOrEmpty(text))
                {
                    if (text != null)
                    {
                        JsonData data = JsonMapper.ToObject(text);
                        // Expects an "AudioPaths" array whose entries each carry "Code" and
                        // "Path"; entries with either value null are skipped.
                        for (int i = 0; i < data["AudioPaths"].Count; i++)
                        {
                            JsonData entry = data["AudioPaths"][i];
                            if ((((string)entry["Code"]) != null) && (((string)entry["Path"]) != null))
                            {
                                string path = (string)entry["Path"];
                                // On duplicate codes the first entry wins and later ones are
                                // ignored.
                                if (!this.audioPathDic.ContainsKey((string)entry["Code"]))
                                {
                                    this.audioPathDic.Add((string)entry["Code"], path);
                                }
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("UIFormJson is null");
                    }
                }
            }
        }

        public void AddClipToDic(string key, AudioClip value)
        {
            if (this.auidoClipDic == null)
            {
                this.auidoClipDic = new Dictionary<string, AudioClip>();
            }
            // An existing key is overwritten, so registering the same code twice keeps the last
            // clip.
            if (this.auidoClipDic.ContainsKey(key))
            {
                this.auidoClipDic[key] = value;
            }
            else
            {
                this.auidoClipDic.Add(key, value);
            }
        }

        public void RemoveClipFromDic(string key)
        {
            if (this.auidoClipDic.ContainsKey(key))
            {
                this.auidoClipDic[key] = null;
                this.auidoClipDic.Remove(key);
            }
        }

        public void PlayOnce(object audioCode)
        {
            // Fixed settings: full volume, no delay, max distance 500, full 3D blend, priority 128
            // and normal pitch.
            this.Play(audioCode as string, null, false, 1f, 0f, 500f, 1f, 0x80, 1f);
        }

        public void PlayOnceWithCallback(object audioCode, Action callback)
        {
            // The callback runs only if the clip is found and its timer tween completes; a
            // StopPlay before that kills the tween, so it never runs.
            this.Play(audioCode as string, callback, false, 1f, 0f, 500f, 1f, 0x80, 1f);
        }

        public void PlayLoop(object audioCode)
        {
            string key = audioCode as string;
            // Skips a code already tracked, so repeated start notifications do not stack copies of
            // the same loop.
            if (!this.playingAudioDic.ContainsKey(key))
            {
                this.Play(key, null, true, this.factor, 0f, 500f, 1f, 0x80, 1f);
            }
        }

        public void StopPlay(object audioCode)
        {
            string key = audioCode as string;
            // Returns the source to the pool only for codes still tracked; a one-shot that already
            // finished has been removed and is not pushed twice. A one-shot stopped early has its
            // timer tween killed, so the tween does not pool the source again.
            if (this.playingAudioDic.ContainsKey(key) && (this.playingAudioDic[key] != null))
            {
                this.playingAudioDic[key].Stop();
                DOTween.Kill(this.playingAudioDic[key].transform);
                this.AudioSourcePool.Push(this.playingAudioDic[key]);
                this.playingAudioDic.Remove(key);
            }
        }

        /// <summary>
        /// The loop flag decides cleanup: looped sources stay tracked until StopPlay, while
        /// one-shots schedule their own return to the pool.
        /// </summary>
        public void Play(string audioCode, Action callback = null, bool loop = false, float volume = 1f, float delay = 0f, float maxDis = 500f, float blend = 1f, int priority = 0x80, float pitch = 1f)
        {
            AudioClip audioClip = null;
            if ((this.auidoClipDic != null) && this.auidoClipDic.ContainsKey(audioCode))
            {
                audioClip = this.auidoClipDic[audioCode];
            }
            else if (this.audioPathDic.ContainsKey(audioCode))
            {
                string path = this.audioPathDic[audioCode];
                // A path-based clip is loaded on every call and is not stored in auidoClipDic.
                audioClip = Resources.Load(path) as AudioClip;
            }
            else
            {
                Debug.Log("路径不存在" + this.auidoClipDic.Count);
            }
            if (audioClip != null)
            {
                // Reused sources get every property below set again, so no setting from their last
                // use carries over.
                AudioSource source = null;
                if (this.AudioSourcePool.Count > 0)
                {
                    source = this.AudioSourcePool.Pop();
                    source.gameObject.name = "Audio: " + audioClip.name;
                }
                else
                {
                    GameObject target = new GameObject("Audio: " + audioClip.name);
                    source = target.AddComponent<AudioSource>();
                    // Only newly created sources are recorded, so each source appears once in
                    // audioList.
                    this.audioList.Add(source);
                }
                source.clip = audioClip;
                source.volume = volume;
                source.pitch = pitch;
                source.spatialBlend = blend;
                source.maxDistance = maxDis;
                // Minimum distance is always 10; only the maximum is a parameter.
                source.minDistance = 10f;
                source.loop = loop;
                source.priority = priority;
                source.PlayDelayed(delay);
                // If the code is already tracked, the earlier source stays in the map and this new
                // source is not tracked by code.
                if (!this.playingAudioDic.ContainsKey(audioCode))
                {
                    this.playingAudioDic.Add(audioCode, source);
                }
                if (!loop)
                {
                    // The scale tween serves only as a timer: it runs for clip length plus delay,
                    // for example 2.5 s + 0.5 s = 3 s, then pools the source and runs the
                    // callback. StopPlay finds it by the transform it targets.
                    source.transform.DOScaleX(1f, audioClip.length + delay).OnComplete(() =>
                    {
                        this.AudioSourcePool.Push(source);
                        // By completion StopPlay may already have removed the code, so the removal
                        // is guarded.
                        if (this.playingAudioDic.ContainsKey(audioCode))
                        {
                            this.playingAudioDic.Remove(audioCode);
                        }
                        if (callback != null)
                        {
                            callback();
                        }
                    });
                }
            }
        }

        public override void Destroy()
        {
            Singleton<Notification>.getSingleton().RemoveObserver(GameConstant.AUDIO_CLIP_PLAY_LOOP_START, this.PlayLoop);
            Singleton<Notification>.getSingleton().RemoveObserver(GameConstant.AUDIO_CLIP_PLAY_LOOP_END, this.StopPlay);
            Singleton<Notification>.getSingleton().RemoveObserver(GameConstant.AUDIO_CLIP_PlAY_ONCE, this.PlayOnce);
            // audioList holds both pooled and playing sources, so this destroys all of them.
            for (int i = 0; i < this.audioList.Count; i++)
            {
                UnityEngine.Object.Destroy(this.audioList[i].gameObject);
            }
            this.audioList.Clear();
            this.audioPathDic.Clear();
            this.playingAudioDic.Clear();
            this.AudioSourcePool.Clear();
            base.Destroy();
        }
    }
}
