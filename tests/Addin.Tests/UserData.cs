using System;
using System.IO;
using Obrobex.Model.Config;

namespace Addin.Tests
{
    internal static class UserData
    {
        /// <summary>
        /// A fresh local application data folder (XDG_DATA_HOME under Mono) holding the settings the installer puts
        /// there; returns its Verso folder.
        /// </summary>
        public static string Install()
        {
            string data = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            Directory.CreateDirectory(Path.Combine(data, "Verso", "Revit", "Bin"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ApplicationSettings.xml"), LocalApplicationDataKV.SettingsFile);
            LocalApplicationDataKV.UpdateSettings();
            return Path.Combine(data, "Verso");
        }
    }
}
