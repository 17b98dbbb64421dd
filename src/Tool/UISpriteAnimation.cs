/*
 * Plays a list of sprites on the attached Image from Update. It advances one frame each time the
 * accumulated time passes 1/FPS, forwards or backwards, and loops or stops at the ends. Play,
 * PlayReverse, Pause, Resume, Stop and Rewind set the flags and frame index that Update reads.
 * LoadSprites fills SpriteFrames from a folder's PNG files, caches the list per folder path and
 * then starts playback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Tool
{
    [RequireComponent(typeof(Image))]
    public class UISpriteAnimation : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake to the Image's RectTransform.
        /// </summary>
        public RectTransform Rect;


        private Image imgSource;
        private int mCurFrame;
        private float mDelta;
        /// <summary>
        /// Loaded frame lists keyed by folder path, so loading the same folder again skips the
        /// disk.
        /// </summary>
        private Dictionary<string, List<Sprite>> spritesDic = new Dictionary<string, List<Sprite>>();

        /// <summary>
        /// The frame interval is 1/FPS, e.g. 0.2 seconds at the default 5.
        /// </summary>
        public float FPS = 5;

        public List<Sprite> SpriteFrames;

        /// <summary>
        ///     是否在播放
        /// </summary>
        public bool IsPlaying;

        /// <summary>
        ///     向前播放 当前UV+1
        /// </summary>
        public bool Foward = true;

        public bool AutoPlay;

        public bool Loop;

        /// <summary>
        /// Fetched on first use; RequireComponent keeps an Image on the object.
        /// </summary>
        private Image ImageSource
        {
            get
            {
                if (imgSource == null)
                    imgSource = GetComponent<Image>();
                return imgSource;
            }
        }

        public int FrameCount
        {
            get { return SpriteFrames.Count; }
        }

        private void Awake()
        {
            Rect = ImageSource.rectTransform;
        }

        private void Start()
        {
            if (AutoPlay)
                Play();
            else
                IsPlaying = false;
        }

        /// <summary>
        ///     设置精灵 非图集UV偏移
        /// </summary>
        private void SetSprite(int idx)
        {
            // Indices past the end and null frames are skipped, so the previously shown sprite
            // stays.
            if (SpriteFrames.Count > idx && SpriteFrames[idx] != null)
                ImageSource.sprite = SpriteFrames[idx];
        }

        /// <summary>
        ///     正向播放
        /// </summary>
        public void Play()
        {
            IsPlaying = true;
            Foward = true;
        }

        /// <summary>
        ///     反向播放  播放反向排列精灵
        /// </summary>
        public void PlayReverse()
        {
            IsPlaying = true;
            Foward = false;
        }

        private void Update()
        {
            //动画播放暂停 帧数:0
            if (IsPlaying == false || FrameCount == 0)
                return;

            mDelta += Time.deltaTime;
            // mDelta is reset to zero rather than reduced by the interval, so time beyond 1/FPS is
            // not carried into the next frame.
            if (mDelta > 1f / FPS)
            {
                mDelta = 0f;

                //向前
                if (Foward)
                    mCurFrame++;
                else
                    mCurFrame--;

                //超出最后一帧
                if (mCurFrame >= FrameCount)
                {
                    //循环 从第一帧开始
                    if (Loop)
                        mCurFrame = 0;
                    else
                    {
                        IsPlaying = false; //不循环 停止播放
                        return;
                    }
                }
                else if (mCurFrame < 0)
                {
                    //循环 从最后一帧开始 向前播放
                    if (Loop)
                        mCurFrame = FrameCount - 1;
                    else
                    {
                        IsPlaying = false; //不循环 停止播放
                        return;
                    }
                }

                //设置精灵
                SetSprite(mCurFrame);
            }
        }

        /// <summary>
        ///     暂停
        /// </summary>
        public void Pause()
        {
            IsPlaying = false;
        }

        /// <summary>
        ///     从暂停处开始播放
        /// </summary>
        public void Resume()
        {
            // Continues from the current mCurFrame, unlike Rewind, which restarts at frame 0.
            if (!IsPlaying)
                IsPlaying = true;
        }

        /// <summary>
        ///     停止播放,停在第一帧
        /// </summary>
        public void Stop()
        {
            // Shows the first frame immediately instead of waiting for Update.
            mCurFrame = 0;
            SetSprite(mCurFrame);
            IsPlaying = false;
        }

        /// <summary>
        ///     重新播放
        /// </summary>
        public void Rewind()
        {
            mCurFrame = 0;
            SetSprite(mCurFrame);
            Play();
        }

        public void LoadSprites(string folderPath)
        {
            StartCoroutine(ieLoadSprites(folderPath));
        }

        /// <summary>
        ///     加载精灵组
        /// </summary>
        /// <param name="folderPath"></param>
        private IEnumerator ieLoadSprites(string folderPath)
        {
            //停止运动
            Stop();
            // Cached lists are handed out as copies, so clearing here never empties a cached list.
            SpriteFrames.Clear();

            // A cached, non-empty list is reused and no files are read.
            if (spritesDic.ContainsKey(folderPath) && spritesDic[folderPath].Count > 0)
            {
                SpriteFrames = new List<Sprite>(spritesDic[folderPath]);
            }
            else if (File.Exists(folderPath) || Directory.Exists(folderPath))
            {
                var folderInfo = new DirectoryInfo(folderPath);

                var files = folderInfo.GetFiles();

                for (var i = 0; i < files.Length; i++)
                {
                    // Only names ending in png are loaded, in the order GetFiles returns them. The
                    // yield after each entry spreads loading over frames, and a null sprite from a
                    // failed load is skipped later by SetSprite.
                    if (files[i].Name.EndsWith("png"))
                        SpriteFrames.Add(TextureHelper.LoadSpriteByIO(folderPath + "/" + files[i].Name,
                            ImageSource.rectTransform.rect.width, ImageSource.rectTransform.rect.height));
                    yield return null;
                }

                // The cache gets its own list, so clearing SpriteFrames on a later load leaves the
                // cached frames intact.
                var sps = SpriteFrames.GetRange(0, SpriteFrames.Count);
                if (spritesDic.ContainsKey(folderPath))
                    spritesDic[folderPath] = sps;
                else
                    spritesDic.Add(folderPath, sps);
            }

            //播放动画
            Play();
        }
    }
}
