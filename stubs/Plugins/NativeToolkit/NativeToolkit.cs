// Stand-in for the NativeToolkit plugin's photo picker (a device): PickImage returns the file named by STUB_PICK_IMAGE, loaded with Texture2D.LoadImage, next frame.
using System;
using System.IO;
using UnityEngine;

public class NativeToolkit : MonoBehaviour
{
    public static event Action<Texture2D, string> OnImagePicked;

    /// <summary>Opens the gallery; the chosen photo comes through OnImagePicked (nothing when STUB_PICK_IMAGE is unset: the user picked nothing).</summary>
    public static void PickImage()
    {
        string path = Environment.GetEnvironmentVariable("STUB_PICK_IMAGE");
        if (string.IsNullOrEmpty(path))
        {
            Debug.Log("[NativeToolkit] no image picked");
            return;
        }
        StubMainThread.Post(() =>
        {
            if (!File.Exists(path))
            {
                Debug.LogError("[NativeToolkit] picked image not found: " + path);
                return;
            }
            Texture2D texture = new Texture2D(2, 2);
            if (!texture.LoadImage(File.ReadAllBytes(path)))
            {
                Debug.LogError("[NativeToolkit] picked file is not an image: " + path);
                return;
            }
            OnImagePicked?.Invoke(texture, path);
        });
    }
}
