/*
 * Reports whether Verso is installed by checking for Version.xml in the Verso\Revit folder under
 * local application data. Check fills a ProgramData that asks for download-and-install when the
 * file is missing and marks the program as installed otherwise. Finding that path also creates the
 * folder if it is absent, so every check can leave an empty directory behind.
 */
using IXVITOR.Installer.Common.Models.Checkers.External;
using System;
using System.IO;

namespace Obrobex.Verso.Installer
{
	public class CheckerVerso
	{
		// The download address; the VERSO_DOWNLOAD_URL environment variable points it elsewhere (e.g. the local server).
		private static string ActionURL => Environment.GetEnvironmentVariable("VERSO_DOWNLOAD_URL") ?? "https://www.updates.example/Update/get_Verso.php";

		public ProgramData Check()
		{
			ProgramData programData = new ProgramData();
			programData.Name = "Verso";
			programData.ExeName = "Verso.exe";
			// Passing false means the version file is only located and tested here, never deleted.
			string versionFile = GetFilePathVersoRevit("Version.xml", false);
			if (!File.Exists(versionFile))
			{
				programData.Action = ExternalCheckAction.DownloadAndInstall;
				programData.ActionURL = ActionURL;
				programData.Notification = "Install application";
			}
			else
			{
				programData.Action = ExternalCheckAction.Installed;
				// Both branches hand out the same address, so callers can reach it even when
				// nothing needs downloading.
				programData.ActionURL = ActionURL;
				programData.Notification = "Application installed";
			}
			return programData;
		}

		private static string GetFilePathVersoRevit(string file, bool deleteIfExist = false)
		{
			string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Verso\\Revit");
			string filePath = Path.Combine(folder, file);
			if (!Directory.Exists(folder))
			{
				CreateFolder(folder);
			}
			if (deleteIfExist && File.Exists(filePath))
			{
				File.Delete(filePath);
			}
			return filePath;
		}

		public static void CreateFolder(string path)
		{
			// Each backslash-separated prefix is created in turn, e.g. "C:\Users\A" yields "C:\",
			// "C:\Users\", then "C:\Users\A\".
			string[] levels = path.Split('\\');
			string dir = "";
			for (int i = 0; i <= levels.Length - 1; i++)
			{
				dir = dir + levels[i] + "\\";
				if (!Directory.Exists(dir))
				{
					Directory.CreateDirectory(dir);
				}
			}
		}
	}
}
