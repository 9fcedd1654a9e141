using System;
using System.IO;

// ReSharper disable once CheckNamespace
namespace IXVITOR.Common
{
    public class WpfUtilities
    {
        public static string CreateTempFolder(string folder)
        {
            var tempPath = Path.GetTempPath();
            // Everything is grouped under one IXVITOR folder in the user's temp directory.
            var tempFolder = Path.Combine(tempPath, @"IXVITOR\" + folder);
            // CreateDirectory also builds missing parents and does nothing if the folder already
            // exists.
            Directory.CreateDirectory(tempFolder);
            return tempFolder;
        }

        public static string CreateAppFolder(string folder)
        {
            var localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // The per-user folder lives under local application data, so it does not roam with the
            // profile.
            var appFolder = Path.Combine(localApplicationData, @"IXVITOR\" + folder);
            Directory.CreateDirectory(appFolder);
            return appFolder;
        }
    }
}
