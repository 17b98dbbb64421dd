// Stand-in for the NativeGallery plugin (a device's gallery and settings): opening the app's settings page is logged.
using UnityEngine;

public static class NativeGallery
{
    /// <summary>Opens the app's page in the device settings (where the user grants permissions).</summary>
    public static void OpenSettings()
    {
        Debug.Log("[NativeGallery] open the app's settings page");
    }
}
