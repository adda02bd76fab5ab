using UnityEngine;

/// <summary>
/// Vibrates the device.
/// </summary>
public static class VibrateManager
{
    public static void Vibrate(long milliseconds)
    {
        Handheld.Vibrate();
    }
}
