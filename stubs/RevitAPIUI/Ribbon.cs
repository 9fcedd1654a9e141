// Stand-in of the host's Revit UI API (RevitAPIUI.dll): ribbon types Autodesk.Revit.UI/ does not hold (panel,
// item data, push button data, item base). They wrap the native ribbon items of stubs/RevitNative and keep what is added.
using System.Collections.Generic;
using System.Windows.Media;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.UI
{
    public enum RibbonItemType { PushButton, PulldownButton, SplitButton, ToggleButton, RadioButtonGroup, ComboBoxMember, ComboBox, TextBox }

    public enum ContextualHelpType { None, Url, ContextId, ChmFile }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath) { HelpType = helpType; HelpPath = helpPath; }
        public ContextualHelpType HelpType { get; set; }
        public string HelpPath { get; set; }
    }

    public abstract class RibbonItemData
    {
        ContextualHelp contextualHelp;

        protected RibbonItemData(string name) { Name = name; }

        public string Name { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public ImageSource ToolTipImage { get; set; }
        public ContextualHelp GetContextualHelp() => contextualHelp;
        public void SetContextualHelp(ContextualHelp help) { contextualHelp = help; }

        /// <summary>Rejects null and empty names and texts.</summary>
        internal static void CheckStringParameter(string value, string name)
        {
            if (string.IsNullOrEmpty(value)) throw new ArgumentException("The string is null or empty.", name);
        }
    }

    public abstract class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text) : base(name) { Text = text; }
        public string Text { get; set; }
        public ImageSource Image { get; set; }
        public ImageSource LargeImage { get; set; }
    }

    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public string AvailabilityClassName { get; set; }

        internal static PushButton createPushButton(PushButtonData data, bool standardSize, string parentId)
        {
            if (data == null) throw new ArgumentNullException("pushButtonData");
            CheckStringParameter(data.Name, "pushButtonData.Name");
            CheckStringParameter(data.Text, "pushButtonData.Text");
            CheckStringParameter(data.AssemblyName, "pushButtonData.AssemblyName");
            CheckStringParameter(data.ClassName, "pushButtonData.ClassName");
            var item = new Autodesk.Windows.RibbonButton();
            var button = new PushButton(item, parentId);
            button.Name = data.Name;
            button.ItemText = data.Text;
            button.AssemblyName = data.AssemblyName;
            button.ClassName = data.ClassName;
            if (!string.IsNullOrEmpty(data.AvailabilityClassName)) button.AvailabilityClassName = data.AvailabilityClassName;
            if (data.Image != null) button.Image = data.Image;
            if (data.LargeImage != null) button.LargeImage = data.LargeImage;
            button.setupTooltip(data.ToolTip, data.LongDescription, data.ToolTipImage);
            if (data.GetContextualHelp() != null) button.SetContextualHelp(data.GetContextualHelp());
            item.Size = standardSize ? Autodesk.Windows.RibbonItemSize.Standard : Autodesk.Windows.RibbonItemSize.Large;
            item.ShowText = true;
            item.ShowImage = true;
            return button;
        }
    }

    public class RibbonItem
    {
        readonly Autodesk.Windows.RibbonItem item;
        readonly string parentId;
        ContextualHelp contextualHelp;
        internal RibbonItemType m_ItemType;

        internal RibbonItem(Autodesk.Windows.RibbonItem item, string parentId)
        {
            this.item = item;
            this.parentId = parentId;
        }

        public RibbonItemType ItemType => m_ItemType;

        public string Name
        {
            get => item.Id == null ? null : item.Id.Substring(item.Id.LastIndexOf('%') + 1);
            set => item.Id = parentId + "%" + value;
        }

        public string ItemText
        {
            get => item.Text;
            set => setItemText(value);
        }

        public string ToolTip => item.ToolTip as string;
        public string LongDescription { get; private set; }
        public bool Enabled { get => item.IsEnabled; set => item.IsEnabled = value; }
        public bool Visible { get => item.IsVisible; set => item.IsVisible = value; }

        protected virtual void setItemText(string text) { item.Text = text; }

        internal Autodesk.Windows.RibbonItem getRibbonItem() => item;

        internal string getId() => item.Id;

        /// <summary>
        /// The tooltip image is ignored in this stub, unlike Revit, which shows it in the item's
        /// expanded tooltip.
        /// </summary>
        internal void setupTooltip(string toolTip, string longDescription, ImageSource toolTipImage)
        {
            item.ToolTip = toolTip;
            LongDescription = longDescription;
        }

        public void SetContextualHelp(ContextualHelp help) { contextualHelp = help; }
        public ContextualHelp GetContextualHelp() => contextualHelp;
    }

    public class RibbonPanel
    {
        readonly List<RibbonItem> items = new List<RibbonItem>();

        internal RibbonPanel(string name) { Name = name; }

        public string Name { get; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;

        public IList<RibbonItem> GetItems() => new List<RibbonItem>(items);

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            if (itemData == null) throw new ArgumentNullException("itemData");
            foreach (RibbonItem i in items)
                if (i.Name == itemData.Name) throw new ArgumentException("The name already exists in panel:" + itemData.Name, "itemData");
            RibbonItem item;
            // Only pulldown and push button data are taken in this stub; the other kinds that
            // Revit's panel accepts, such as split button, combo box and text box data, throw
            // ArgumentException here.
            if (itemData is PulldownButtonData pulldown) item = PulldownButtonData.createPulldownButton(pulldown, false, Name);
            else if (itemData is PushButtonData push) item = PushButtonData.createPushButton(push, false, Name);
            else throw new ArgumentException("This kind of item cannot be added here.", "itemData");
            items.Add(item);
            return item;
        }

        /// <summary>
        /// Adds nothing in this stub, unlike Revit, which places a separator after the panel's last
        /// item.
        /// </summary>
        public void AddSeparator() { }
    }

    /// <summary>The parts of PushButton that Autodesk.Revit.UI/PushButton.cs leaves to its other half.</summary>
    public partial class PushButton
    {
        string m_assemblyName, m_className, m_availabilityClassName;

        internal string getAssemblyName() => m_assemblyName;
        internal string getClassName() => m_className;

        void setAssemblyName(string value) { m_assemblyName = value; }
        void setClassName(string value) { m_className = value; }
        void setAvailabilityClassName(string value) { m_availabilityClassName = value; }

        /// <summary>A journal replay of an external command: the stand-in host runs commands itself.</summary>
        void onCustomRibbonButtonPlayBack(string data) { }
    }
}
