/*
 * Describes a toggle button, with or without an external command, and builds the ToggleButton for
 * it through the shared push button factory.
 */
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.UI
{
    public class ToggleButtonData : PushButtonData
    {
        public ToggleButtonData(string name, string text) : base(name, text) 
        {
        }

        public ToggleButtonData(string name, string text, string assemblyName, string className) : base(name, text, assemblyName, className)
        {
            // These run after the base constructor has already received both values.
            Argument.CheckStringForNull(className, "className");
            Argument.CheckStringForNull(assemblyName, "assemblyName");
        }

        static internal ToggleButton createToggleButton(ToggleButtonData toggleButtonData, string parentId)
        {
            // The as cast yields null if the factory returns a button of another type.
            return PushButtonData.createButton(toggleButtonData, false, parentId) as ToggleButton;
        }
    }
}
