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
			string text = GetFilePathVersoRevit("Version.xml", false);
			if (!File.Exists(text))
			{
				programData.Action = ExternalCheckAction.DownloadAndInstall;
				programData.ActionURL = ActionURL;
				programData.Notification = "Install application";
			}
			else
			{
				programData.Action = ExternalCheckAction.Installed;
				programData.ActionURL = ActionURL;
				programData.Notification = "Application installed";
			}
			return programData;
		}

		private static string GetFilePathVersoRevit(string file, bool deleteIfExist = false)
		{
			string text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Verso\\Revit");
			string text2 = Path.Combine(text, file);
			if (!Directory.Exists(text))
			{
				CreateFolder(text);
			}
			if (deleteIfExist && File.Exists(text2))
			{
				File.Delete(text2);
			}
			return text2;
		}

		public static void CreateFolder(string path)
		{
			string[] array = path.Split('\\');
			string text = "";
			for (int i = 0; i <= array.Length - 1; i++)
			{
				text = text + array[i] + "\\";
				if (!Directory.Exists(text))
				{
					Directory.CreateDirectory(text);
				}
			}
		}
	}
}
