/*
 * Wraps a ribbon toggle button as a push button whose item type is ToggleButton. It lets the
 * command assembly and class be changed only when the button was set up with both.
 */
using Autodesk.Revit.Exceptions;
using Autodesk.Windows;

namespace Autodesk.Revit.UI
{
    public class ToggleButton : PushButton
    {
        internal ToggleButton(RibbonToggleButton item, string parentId) : base(item, parentId)
        {
            this.m_ItemType = RibbonItemType.ToggleButton;
        }

        /// <summary>
        /// Returns null if the underlying ribbon item is not a RibbonToggleButton.
        /// </summary>
        internal RibbonToggleButton getToggleButton()
        {
            return getRibbonItem() as RibbonToggleButton;
        }

        protected override void setAssemblyName(string assemblyName)
        {
            // The test reads the current AssemblyName and ClassName, not the new value, so a
            // button created without both can never gain a command this way.
            if (!string.IsNullOrEmpty(AssemblyName) && !string.IsNullOrEmpty(ClassName))
            {
                base.setAssemblyName(assemblyName);
            }
            else
            {
                throw new InvalidOperationException("Cannot set assembly name. The toggle button is not initialized with an external command.");
            }
        }

        protected override void setClassName(string className)
        {
            if (!string.IsNullOrEmpty(AssemblyName) && !string.IsNullOrEmpty(ClassName))
            {
                base.setClassName(className);
            }
            else
            {
                throw new InvalidOperationException("Cannot set class name. The toggle button is not initialized with an external command.");
            }
        }
    }
}
