/*
 * Returns a handle to a dockable pane only when its id is registered and the pane has already been
 * created, checking both before building the handle.
 */
using System;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Contains methods for accessing dockable panes via the Revit's UIApplication object.
    /// </summary>
    public partial class UIApplication : IDisposable
    {

        /// <summary>
        /// Provides access to the DockablePane associated with the given ID.
        /// </summary>
        /// <param name="id">The dockable ID.</param>
        /// <returns>The dockable pane.</returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentException">Throws an exception if the passed-in ID is not valid.</exception>
        public DockablePane GetDockablePane(DockablePaneId id)
        {
            // Registration is checked first, so an unregistered id gets the registration error
            // even when no pane exists either.
            if (!DockablePane.PaneIsRegistered(id))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("No dockable pane has been registered with this identifier.", "id");
            }

            if (!DockablePane.PaneExists(id))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The requested dockable pane has not been created yet.", "id");
            }

            // A new DockablePane wrapper is built from the id on every call.
            return new DockablePane(id);
        }
    
    }

}
