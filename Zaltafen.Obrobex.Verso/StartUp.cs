/*
 * Revit application entry point. At startup it first syncs the stored culture code with Revit's UI
 * language, then builds a ribbon panel with two pulldown menus whose push buttons name command
 * classes in this assembly. It then clears temporary data through LocalApplicationDataKV and
 * finally hooks assembly resolution so dependencies are looked up beside this DLL. UtilitiesVerso
 * reads the bundled version file from the static folder path. Shutdown only reports success.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Obrobex.Model.Config;
using Obrobex.Model.Config.Models.Application;
using Obrobex.Model.Config.Models.Translations;
using IXVITOR.Common;
using System;
using System.IO;
using System.Reflection;

namespace Zaltafen.Obrobex.Verso
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class StartUp : IExternalApplication
    {
        /// <summary>
        /// Static initializers run in declaration order, so ExecutingAssemblyPath must stay above
        /// ExecutingAssemblyFolder, which is derived from it. The full path is also what each push
        /// button names as its assembly.
        /// </summary>
        private static string ExecutingAssemblyPath = Assembly.GetExecutingAssembly().Location;
        public static string ExecutingAssemblyFolder = Path.GetDirectoryName(ExecutingAssemblyPath);

        public Result OnStartup(UIControlledApplication application)
        {
            // Language is applied before the menu is built, so the settings file already carries
            // the updated culture code when RevitMenuTranslation is constructed.
            ApplyRevitLanguage(application);
            AddMenu(application);
            LocalApplicationDataKV.DeleteTmp();

            AppDomain currentDomain = AppDomain.CurrentDomain;
            // The handler stays attached for the whole session. The runtime consults it only for
            // assemblies it cannot find through its normal probing.
            currentDomain.AssemblyResolve += LoadFromSameFolder;

            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }

        private Assembly LoadFromSameFolder(object sender, ResolveEventArgs args)
        {
            string folderPath = StartUp.ExecutingAssemblyFolder;
            string assemblyPath = Path.Combine(folderPath, new AssemblyName(args.Name).Name + ".dll");
            if (!File.Exists(assemblyPath)) return null;
            return Assembly.LoadFrom(assemblyPath);
        }

        /// <summary>
        /// Does anything only while UpdateSelectedLanguage is true. It then clears the flag and
        /// persists the settings, so Revit's language is copied in once and later choices are kept
        /// until the flag is set again.
        /// </summary>
        private static void ApplyRevitLanguage(UIControlledApplication application)
        {
            Autodesk.Revit.ApplicationServices.LanguageType languageType = application.ControlledApplication.Language;

            ApplicationSettings settings = LocalApplicationDataKV.Settings;

            bool updateLanguage = settings.LanguageSettings.UpdateSelectedLanguage;
            if (updateLanguage)
            {
                // Unknown, English_USA and any language not listed map to "en", and Russian maps
                // to "ru". Every other listed language leaves the current CultureCode as it was.
                switch (languageType)
                {
                    case Autodesk.Revit.ApplicationServices.LanguageType.Unknown:
                        settings.LanguageSettings.SelectedLanguage.CultureCode = "en";
                        break;
                    case Autodesk.Revit.ApplicationServices.LanguageType.English_USA:
                        settings.LanguageSettings.SelectedLanguage.CultureCode = "en";
                        break;
                    case Autodesk.Revit.ApplicationServices.LanguageType.German:
                        break;
                    case Autodesk.Revit.ApplicationServices.LanguageType.French:
                        break;
                    case Autodesk.Revit.ApplicationServices.LanguageType.Italian:
                        break;
                    case Autodesk.Revit.ApplicationServices.LanguageType.Spanish:
                        break;
                    case Autodesk.Revit.ApplicationServices.LanguageType.Chinese_Simplified:
                        break;
                    case Autodesk.Revit.ApplicationServices.LanguageType.Chinese_Traditional:
                        break;
                    case Autodesk.Revit.ApplicationServices.LanguageType.Japanese:
                        break;
                    case Autodesk.Revit.ApplicationServices.LanguageType.Korean:
                        break;
                    case Autodesk.Revit.ApplicationServices.LanguageType.Russian:
                        settings.LanguageSettings.SelectedLanguage.CultureCode = "ru";
                        break;
                    case Autodesk.Revit.ApplicationServices.LanguageType.Czech:
                        break;
                    case Autodesk.Revit.ApplicationServices.LanguageType.Polish:
                        break;
                    case Autodesk.Revit.ApplicationServices.LanguageType.Dutch:
                        break;
                    case Autodesk.Revit.ApplicationServices.LanguageType.Hungarian:
                        break;
                    case Autodesk.Revit.ApplicationServices.LanguageType.Brazilian_Portuguese:
                        break;
                    default:
                        settings.LanguageSettings.SelectedLanguage.CultureCode = "en";
                        break;
                }
                settings.LanguageSettings.UpdateSelectedLanguage = false;
                string xmlSerialized = UtilitiesIXVITOR.SerializeXml(settings);
                // The file is written before LocalApplicationDataKV.UpdateSettings is called, so
                // the stored copy already holds the cleared flag and the new culture code at that
                // point.
                File.WriteAllText(LocalApplicationDataKV.SettingsFile, xmlSerialized);
                LocalApplicationDataKV.UpdateSettings();
            }
        }

        private void AddMenu(UIControlledApplication application)
        {
            // Icons are read as absolute file URIs under Img\Menu beside the assembly, not from
            // embedded resources.
            string icoPath = Path.Combine(ExecutingAssemblyFolder, "Img\\Menu");
            RevitMenuTranslation translation = new RevitMenuTranslation();

            // CreateRibbonPanel with only a name places the panel on Revit's Add-Ins tab, and the
            // panel title comes from the translation object.
            Autodesk.Revit.UI.RibbonPanel ribbonPanel = application.CreateRibbonPanel(translation.ObrobexVerso);

            PulldownButtonData obrobexMenuData = new PulldownButtonData("VersoObrobexVersoObrobex", translation.VersoObrobexVersoObrobex);
            obrobexMenuData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(icoPath, "kv_32.png"), UriKind.Absolute));
            RibbonItem obrobexMenuItem = ribbonPanel.AddItem(obrobexMenuData);
            PulldownButton obrobexMenu = obrobexMenuItem as PulldownButton;
            // Each push button names its command by a full type-name string and this assembly's
            // path. Renaming or moving a command class therefore means updating the matching
            // string here.
            obrobexMenu.AddPushButton(new PushButtonData("pdbObrobexHUBbim", translation.pdbObrobexHUBbim, ExecutingAssemblyPath, "Zaltafen.Obrobex.Verso.ExternalCommand.ObrobexHUBbim"));
            obrobexMenu.AddPushButton(new PushButtonData("pdbObrobexHUBbom", translation.pdbObrobexHUBbom, ExecutingAssemblyPath, "Zaltafen.Obrobex.Verso.ExternalCommand.ObrobexHUBbom"));
            obrobexMenu.AddPushButton(new PushButtonData("pdbObrobexHUBh", translation.pdbObrobexHUBh, ExecutingAssemblyPath, "Zaltafen.Obrobex.Verso.ExternalCommand.ObrobexHUBh"));
            obrobexMenu.AddPushButton(new PushButtonData("pdbObrobexHUBs", translation.pdbObrobexHUBs, ExecutingAssemblyPath, "Zaltafen.Obrobex.Verso.ExternalCommand.ObrobexHUBs"));
            obrobexMenu.AddSeparator();
            // Settings and About are registered in both pulldowns, each time under a different
            // internal name: pdbObrobexSettings and pdbSettings, pdbObrobexAbout and pdbAbout.
            obrobexMenu.AddPushButton(new PushButtonData("pdbObrobexSettings", translation.pdbObrobexSettings, ExecutingAssemblyPath, "Zaltafen.Obrobex.Verso.ExternalCommand.Settings"));
            obrobexMenu.AddPushButton(new PushButtonData("pdbObrobexAbout", translation.pdbObrobexAbout, ExecutingAssemblyPath, "Zaltafen.Obrobex.Verso.ExternalCommand.About"));

            PulldownButtonData versoMenuData = new PulldownButtonData("VersoObrobexVersoVerso", translation.VersoObrobexVersoVerso);
            versoMenuData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.Combine(icoPath, "Verso_32.png"), UriKind.Absolute));
            RibbonItem versoMenuItem = ribbonPanel.AddItem(versoMenuData);
            PulldownButton versoMenu = versoMenuItem as PulldownButton;
            versoMenu.AddPushButton(new PushButtonData("pdbLaunchVerso", translation.pdbLaunchVerso, ExecutingAssemblyPath, "Zaltafen.Obrobex.Verso.ExternalCommand.LaunchVerso"));

            versoMenu.AddPushButton(new PushButtonData("pdbVerso2", translation.pdbVerso2, ExecutingAssemblyPath, "Zaltafen.Obrobex.Verso.ExternalCommand.VersoUpdate"));
            versoMenu.AddSeparator();
            versoMenu.AddPushButton(new PushButtonData("pdbSettings", translation.pdbSettings, ExecutingAssemblyPath, "Zaltafen.Obrobex.Verso.ExternalCommand.Settings"));
            versoMenu.AddPushButton(new PushButtonData("pdbAbout", translation.pdbAbout, ExecutingAssemblyPath, "Zaltafen.Obrobex.Verso.ExternalCommand.About"));
        }
    }
}
