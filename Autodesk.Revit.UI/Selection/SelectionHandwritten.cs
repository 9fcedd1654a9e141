/// This file contains utility functions to hand-code

using Autodesk.Revit.UI.Selection;

namespace Autodesk.Revit.UI.Selection
{
    public partial class Selection
    {
        internal Selection(object proxy)
        {
            // The as cast leaves m_proxy null instead of throwing when the argument is not a
            // SelectionProxy.
            m_proxy = proxy as Autodesk.Revit.Proxy.UI.Selection.SelectionProxy;
        }
    }
}
