/*
 * Init must run before either flag is read; it sets IsDeviceRooted if an su file exists at any of
 * eight fixed paths, and IsSheTryingToHack if the genuine check fails.
 */
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Checks the device for root and the build for tampering.
/// </summary>
public class CheatDetector
{
    private static readonly string[] SU_PATHS = {
        "/system/bin/su", "/system/xbin/su", "/sbin/su", "/system/sd/xbin/su",
        "/system/bin/failsafe/su", "/data/local/su", "/data/local/xbin/su", "/data/local/bin/su"
    };

    public bool IsDeviceRooted { get; private set; }
    public bool IsSheTryingToHack { get; private set; }

    public void Init()
    {
        IsDeviceRooted = SU_PATHS.Any(File.Exists);
        // Where the platform offers no genuine check, the flag stays false.
        IsSheTryingToHack = Application.genuineCheckAvailable && !Application.genuine;
    }
}
