// Stand-in of the host's native ribbon layer (Autodesk.Windows, UIFramework, UIFrameworkServices) that the
// Autodesk.Revit.UI ribbon wrappers call: plain items that keep their properties and children. Revit itself is not rebuilt.
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;

namespace Autodesk.Windows
{
    public enum RibbonItemSize { Standard = 0, Large = 1 }

    public enum RibbonSeparatorStyle { Line = 0, Spacer = 1, Invisible = 2 }

    public class RibbonItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public object ToolTip { get; set; }
        public ImageSource Image { get; set; }
        public ImageSource LargeImage { get; set; }
        public bool ShowText { get; set; }
        public bool ShowImage { get; set; }
        public bool IsEnabled { get; set; } = true;
        public bool IsVisible { get; set; } = true;
        public RibbonItemSize Size { get; set; }
        public Orientation Orientation { get; set; }
    }

    public class RibbonCommandItem : RibbonItem
    {
        public object CommandParameter { get; set; }
    }

    public class RibbonButton : RibbonCommandItem { }

    public class RibbonSeparator : RibbonItem
    {
        public RibbonSeparatorStyle SeparatorStyle { get; set; }
    }

    public class RibbonItemCollection : List<RibbonItem> { }

    public class RibbonListButton : RibbonButton
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
        public RibbonButton Current { get; set; }
        /// <summary>
        /// Only stored in this stub: using a child item never changes Current here, unlike a
        /// synchronized split button in Revit, which shows the last used item on top.
        /// </summary>
        public bool IsSynchronizedWithCurrentItem { get; set; }
    }

    public class RibbonSplitButton : RibbonListButton
    {
        public bool IsSplit { get; set; }
    }
}

namespace UIFramework
{
    /// <summary>Decides whether a ribbon command may run now; the stand-in host sets none.</summary>
    public interface IRibbonCommand
    {
        bool CanExecute(Autodesk.Windows.RibbonCommandItem item);
    }

    public static class RibbonGlobalHandler
    {
        public static IRibbonCommand Command { get; set; }
    }

    /// <summary>Journal playback handlers by journal string.</summary>
    public static class JournalRibbonEvent
    {
        public delegate void EventPlayBackHandler(string data);

        static readonly Dictionary<string, List<EventPlayBackHandler>> handlers = new Dictionary<string, List<EventPlayBackHandler>>();

        public static void registerPlayBackHandler(string journalString, EventPlayBackHandler handler)
        {
            if (!handlers.TryGetValue(journalString, out var list)) handlers[journalString] = list = new List<EventPlayBackHandler>();
            list.Add(handler);
        }
    }
}

namespace UIFrameworkServices
{
    public static class ExternalCommandHelper
    {
        public const string ExecuteExternalCommandJournalString = "ExternalCommand";
    }
}
