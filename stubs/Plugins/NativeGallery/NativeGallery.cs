// Stand-in for the NativeGallery plugin (a device's gallery and settings): opening the app's settings page is logged.
using UnityEngine;

public static class NativeGallery
{
    /// <summary>How many times the settings page was opened.</summary>
    public static int SettingsOpened { get; private set; }

    /// <summary>Opens the app's page in the device settings (where the user grants permissions).</summary>
    public static void OpenSettings()
    {
        SettingsOpened++;
        Debug.Log("[NativeGallery] open the app's settings page");
    }
}
