/*
 * Opens keys and reads values under HKEY_LOCAL_MACHINE. On a 64-bit operating system it uses the
 * 64-bit registry view, so a 32-bit process is not redirected to its 32-bit view.
 */
using System;
using Microsoft.Win32;

// ReSharper disable once CheckNamespace
namespace IXVITOR.Common
{
    public class RegistryHelpers
    {
        public static RegistryKey GetRegistryKey()
        {
            return GetRegistryKey(null);
        }

        public static RegistryKey GetRegistryKey(string keyPath)
        {
            var registryView = Environment.Is64BitOperatingSystem
                ? RegistryView.Registry64
                : RegistryView.Registry32;
            var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView);
            // A null or empty path returns the base key itself; otherwise OpenSubKey returns null
            // when the path is missing.
            return string.IsNullOrEmpty(keyPath) ? hklm : hklm.OpenSubKey(keyPath);
        }

        public static object GetRegistryValue(string keyPath, string keyName)
        {
            // A missing key path yields null, as a missing value does.
            using (var key = GetRegistryKey(keyPath))
            {
                return key?.GetValue(keyName);
            }
        }
    }
}
