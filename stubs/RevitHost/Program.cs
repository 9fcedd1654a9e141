// Stand-in of the host program (Revit), not rebuilt: a console example that does Revit's part and no more.
// It starts the add-in's IExternalApplication in the language given, lists the ribbon it built, runs the
// command named (an IExternalCommand class of the add-in, by full or short name) on a document filled from
// a model file (see ModelFile.cs), prints the Result, then shuts the add-in down.
//   RevitHost.exe <language> [<command> [<model file>]]
// The add-in assembly is Zaltafen.Obrobex.Verso.dll beside this program, or the path in REVIT_ADDIN_ASSEMBLY.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !Enum.TryParse(args[0], true, out LanguageType language))
            {
                Console.WriteLine("usage: RevitHost.exe <language: " + string.Join("|", Enum.GetNames(typeof(LanguageType))) + "> [<command> [<model file>]]");
                return 2;
            }
            string addinPath = Environment.GetEnvironmentVariable("REVIT_ADDIN_ASSEMBLY");
            if (string.IsNullOrEmpty(addinPath))
                addinPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zaltafen.Obrobex.Verso.dll");
            Assembly addin = Assembly.LoadFrom(addinPath);

            var app = new Autodesk.Revit.ApplicationServices.Application(language);
            var uiControlled = new UIControlledApplication(new ControlledApplication(app));
            var applications = LoadableTypes(addin).Where(t => Implements<IExternalApplication>(t) && !t.IsAbstract)
                .Select(t => (IExternalApplication)Activator.CreateInstance(t)).ToList();
            foreach (IExternalApplication external in applications)
                Run("OnStartup", () => external.OnStartup(uiControlled));
            foreach (RibbonPanel panel in uiControlled.GetRibbonPanels())
                PrintPanel(panel);

            if (args.Length > 1)
            {
                Type type = addin.GetType(args[1]) ?? LoadableTypes(addin).FirstOrDefault(t => t.Name == args[1] && Implements<IExternalCommand>(t));
                if (type == null)
                    Console.WriteLine("No command " + args[1] + " in " + addin.GetName().Name + ".");
                else
                {
                    Document document;
                    try { document = args.Length > 2 ? ModelFile.Load(args[2], app) : new Document("Project1", false, app); }
                    catch (Exception e) when (e is FormatException || e is IOException) { Console.WriteLine(e.Message); return 2; }
                    var uiApplication = new UIApplication(app) { ActiveUIDocument = new UIDocument(document) };
                    string message = "";
                    Run("Execute " + type.FullName, () =>
                    {
                        var command = (IExternalCommand)Activator.CreateInstance(type);
                        return command.Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet());
                    });
                    if (!string.IsNullOrEmpty(message)) Console.WriteLine("message: " + message);
                }
            }

            foreach (IExternalApplication external in applications)
                Run("OnShutdown", () => external.OnShutdown(uiControlled));
            return 0;
        }

        /// <summary>The add-in's types that load here (those naming WPF types do not under Mono).</summary>
        static Type[] LoadableTypes(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        /// <summary>False also for a type that does not load here (one holding a WPF type in a field, under Mono).</summary>
        static bool Implements<T>(Type type)
        {
            try { return typeof(T).IsAssignableFrom(type); }
            catch (TypeLoadException) { return false; }
        }

        /// <summary>Runs one call into the add-in; an exception is printed with its type and message, and the host goes on.</summary>
        static void Run(string what, Func<Result> call)
        {
            try
            {
                Console.WriteLine(what + ": " + call());
            }
            catch (Exception e)
            {
                Console.WriteLine(what + " failed:");
                for (Exception x = e; x != null; x = x.InnerException)
                    Console.WriteLine("  " + x.GetType().FullName + ": " + x.Message);
            }
        }

        static void PrintPanel(RibbonPanel panel)
        {
            Console.WriteLine("Ribbon panel " + panel.Name);
            foreach (RibbonItem item in panel.GetItems())
            {
                Console.WriteLine("  " + item.ItemText);
                if (item is PulldownButton pulldown)
                    foreach (PushButton button in pulldown.GetItems())
                        Console.WriteLine("    " + button.ItemText + " (" + button.Name + ")");
            }
        }
    }
}
