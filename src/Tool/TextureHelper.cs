/*
 * Static texture helpers. They load images from a URL in a coroutine run by the FastCoroutine
 * singleton, or from disk into Texture2D or Sprite, and save textures as JPG or PNG. They also
 * convert colours to and from eight-digit RRGGBBAA hex. LoadByWWW starts LoadByWWWIe, and
 * LoadSpriteByIO builds on LoadByIO.
 */
using Core;
using Logic;
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace Tool
{
    public class TextureHelper
    {
        /// <summary>
        /// WWW  
        /// </summary>
        public static IEnumerator LoadByWWWIe(string path,Action<Texture> Callback)
        {
            if (string.IsNullOrEmpty(path))
            {
                Debug.Log(" Load Texture url is null");
                yield break;
            }
            Debug.Log("www is start "+path);
            WWW www = new WWW(path); 
            // Yielding the WWW suspends the coroutine until the request finishes.
            yield return www;
            Debug.Log("www is done"); 
            if (www.isDone && www.error == null)
            {
                Callback(www.texture);
                yield break; 
            }
            Debug.Log(www.error);
        }

        public static void LoadByWWW(string path, Action<Texture> Callback)
        {
            Singleton<FastCoroutine>.getSingleton().AddCoroutine(LoadByWWWIe(path, Callback), false);
        }

        /// <summary>
        /// IO加载
        /// </summary>
        public static Texture LoadByIO(string path, float width,float height)
        {
            if (FileHelper.isFileExists(path))
            {
                FileStream tFS = new FileStream(path, FileMode.Open, FileAccess.Read);
                tFS.Seek(0, SeekOrigin.Begin);
                byte[] texbytes = new byte[tFS.Length];
                tFS.Read(texbytes, 0, (int)tFS.Length);
                tFS.Close();
                tFS.Dispose();
                tFS = null;

                Texture2D tex = new Texture2D((int)width, (int)height);
                tex.LoadImage(texbytes);
                return tex;
            }
            Debug.LogError("TextureHelper() get texture at" + path + "is null");
            return null;
        }

        /// <summary>
        /// 保存JPG
        /// </summary>
        public static void SaveJPGTexture(Texture2D tex, string filePath)
        {
            byte[] data = tex.EncodeToJPG();
            File.WriteAllBytes(filePath, data);
        }

        /// <summary>
        /// 保存PNG
        /// </summary>
        public static void SavePNGTexture(Texture2D tex, string filePath)
        {
            byte[] data = tex.EncodeToPNG();
            File.WriteAllBytes(filePath, data);
        }

        /// <summary>
        /// Texture2D 到Texture
        /// </summary>
        public static Texture Trans2DToTexture(Texture2D tex2D)
        {
            // Texture2D derives from Texture, so this returns the same object as its base type.
            return tex2D;
        }

        /// <summary>
        /// 加载精灵
        /// </summary>
        public static Sprite LoadSpriteByIO(string path, float width, float height)
        {


            // LoadByIO returns null for a missing file, and the as cast passes that null on, so
            // this method returns null too.
            Texture2D tex = LoadByIO(path, width, height) as Texture2D;
            if (tex != null)
            {
                // The sprite covers the whole texture with its pivot at the centre.
                Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                return sp;
            }
            return null;

        }

        /// <summary>
        /// Texture2d 到 Sprite
        /// </summary>
        public static Sprite TransTextureToSprite(Texture2D tex)
        {
            Sprite tSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            return tSprite;
        }


        /// <summary>
        /// 二进制字节 到Texture2d
        /// </summary>
        public static Texture2D GetTextureFrombyteData(byte[] data, int width, int height)
        {
            Texture2D texture = new Texture2D(width, height);
            texture.LoadImage(data);
            return texture;
        }

        /// <summary>
        /// 字符串转颜色
        /// </summary>
        public static Color HexToColor(string hex)
        {
            // Reads four two-digit hex pairs as R, G, B, A, with no leading #; e.g. "FF800000"
            // gives r 1, g 128/255 ≈ 0.502, b 0, a 0. Input shorter than eight characters throws
            // from Substring.
            byte br = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            byte bg = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            byte bb = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            byte alpha = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);

            float r = br / 255f;
            float g = bg / 255f;
            float b = bb / 255f;
            float a = alpha / 255f;

            return new Color(r, g, b, a);
        }

        /// <summary>
        /// 颜色转字符串
        /// </summary>
        public static string ColorToHex(Color color)
        {
            // Inverse of HexToColor: each channel is scaled to 0..255 and rounded, then written as
            // two uppercase hex digits, so an alpha of 0.5 gives 127.5, rounds to 128 and prints
            // as 80.
            int r = Mathf.RoundToInt(color.r * 255);
            int g = Mathf.RoundToInt(color.g * 255);
            int b = Mathf.RoundToInt(color.b * 255);
            int a = Mathf.RoundToInt(color.a * 255);

            string hex = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b, a);
            return hex;
        }
    }

}
