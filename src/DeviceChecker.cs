using UnityEngine;

/// <summary>
/// Tells whether the game runs on an Evritra device, by the device's model name.
/// </summary>
public static class DeviceChecker
{
    public static bool isEvritra
    {
        get { return SystemInfo.deviceModel.ToLower().Contains("evritra"); }
    }
}
