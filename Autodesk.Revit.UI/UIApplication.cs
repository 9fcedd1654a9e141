/*
 * Holds the add-in-facing application object. It wraps a native UI application proxy, checks
 * arguments, and forwards work to the ribbon control, the native layer and the document opener.
 * Ribbon calls chain from the Tab-enum and no-argument overloads down to the string overloads,
 * which check the tab name before touching the ribbon. Tab creation shares the static
 * m_ItemsNameDictionary, which maps tab names to panel maps and limits how many tabs can be added.
 * Drag-and-drop stores its handler and data in a static slot before the native operation starts.
 * The proxy is released only on an explicit Dispose call.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using AR = Autodesk.Windows;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// UIApplication is the class at the top level and provides access to the APIs of the Revit user
    /// interface.
    /// </summary>
    /// <remarks>
    /// The UIApplication is intended for internal Revit use only. 
    /// It is not to be extended by the API.
    /// </remarks>
    public partial class UIApplication : IDisposable
    {
        /// <summary>
        /// Boxed KeyValuePair of the current drop handler and its data; each DoDragDrop call
        /// replaces it, so only the latest pair is held.
        /// </summary>
        internal static ValueType sm_DropHandlerAndData;
        /// <summary>
        /// Guard that lets InitializeStaticMembers run its setup once, until ReleasesStaticMembers
        /// resets it.
        /// </summary>
        private static bool sm_bStaticMemberInitialized;
        /// <summary>
        /// Maps each tab name that may host API panels to its panels by name. It starts with three
        /// built-in tabs and grows with CreateRibbonTab, whose limit is checked against its entry
        /// count.
        /// </summary>
        private static Dictionary<string, Dictionary<string, RibbonPanel>> m_ItemsNameDictionary;
        /// <summary>
        /// Command event handler tables, keyed first by native command id and then by add-in Guid,
        /// with one table for each CommandEventType.
        /// </summary>
        private static Dictionary<uint, IDictionary<Guid, Delegate>> sm_BeforeExecutedHandlerDictionary;
        private static Dictionary<uint, IDictionary<Guid, Delegate>> sm_ExecutedHandlerDictionary;
        private static Dictionary<uint, IDictionary<Guid, Delegate>> sm_CanExecuteHandlerDictionary;
        /// <summary>
        /// Queue of command ids, created with the other static state and cleared and nulled along
        /// with it.
        /// </summary>
        internal static Queue<RevitCommandId> sm_revitCommands;
        /// <summary>
        /// Proxy that instance members forward to; it is null when the internal object constructor
        /// receives something that is not a UIApplicationProxy.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.UIApplicationProxy m_proxy;

        static UIApplication()
        {
            // Fields are set to null and the guard to false first, so InitializeStaticMembers
            // finds nothing set and runs its full setup when the type is first used.
            sm_DropHandlerAndData = null;
            sm_bStaticMemberInitialized = false;
            m_ItemsNameDictionary = null;
            sm_BeforeExecutedHandlerDictionary = null;
            sm_ExecutedHandlerDictionary = null;
            sm_CanExecuteHandlerDictionary = null;
            sm_revitCommands = null;
            InitializeStaticMembers();
        }

        protected UIApplication()
        {
            // Creates a fresh proxy that is not built from a given application object.
            m_proxy = new Autodesk.Revit.Proxy.UI.UIApplicationProxy();
        }

        public UIApplication(Autodesk.Revit.ApplicationServices.Application revitApp)
        {
            // Builds the UI proxy from the proxy of the given application object.
            m_proxy = new Autodesk.Revit.Proxy.UI.UIApplicationProxy(revitApp.getProxyAsApplicationProxy());
        }

        internal UIApplication(object proxy)
        {
            // The as cast leaves m_proxy null when proxy is any other type, or null.
            m_proxy = proxy as Autodesk.Revit.Proxy.UI.UIApplicationProxy;
        }

        ~UIApplication()
        {
            // The finalizer passes false, and ReleaseUnmanagedResources disposes the proxy only
            // when disposing is true, so a finalized instance does not dispose the proxy.
            Dispose(false);
        }

        protected virtual void ReleaseUnmanagedResources(bool disposing)
        {
            if (disposing)
            {
                // Copied to a local so the null check and the Dispose call act on the same
                // reference; m_proxy keeps its value afterwards.
                IDisposable proxy = m_proxy;
                if (proxy != null)
                {
                    proxy.Dispose();
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            ReleaseUnmanagedResources(disposing);
        }

        public void Dispose()
        {
            Dispose(true);
            // The proxy has already been released, so finalization is suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Identifies if the object is valid to be used.
        /// </summary>
        public bool IsValidObject
        {
            get
            {
                // Validity is answered entirely by the proxy; nothing stored in this object
                // affects it.
                return getProxyAsUIApplicationProxy().IsValidObject;
            }
        }

        internal Autodesk.Revit.Proxy.UI.UIApplicationProxy getProxy()
        {
            return m_proxy;
        }

        internal Autodesk.Revit.Proxy.UI.UIApplicationProxy getProxyAsUIApplicationProxy()
        {
            return getProxy();
        }

        #region doDragDrop

        /// <summary>
        /// DragDrop the data including the interchange data.
        /// </summary>
        /// <param name="dropData">The interchange data related to drag/drop.</param>
        /// <param name="handler">The handler which will receive the drop event.</param>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">
        /// Raised if the dropData or the handler is null.
        /// </exception>
        public static void DoDragDrop(object dropData, IDropHandler handler)
        {
            // Both arguments are checked before anything is registered, so a call that fails
            // leaves the previous handler and data in place.
            if (dropData == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException(nameof(dropData));
            }

            if (handler == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException(nameof(handler));
            }

            // Register the drop handler
            registerDropHandler(handler);

            // The pair is boxed into the static slot before nativeDoDragDrop is called, so it is
            // already set when the native operation begins.
            KeyValuePair<IDropHandler, object> pair = new KeyValuePair<IDropHandler, Object>(handler, dropData);
            sm_DropHandlerAndData = pair;

            // Invoke the native Drag-Drop operation.
            nativeDoDragDrop();
        }
        #endregion


        #region Implementation of OpenAndActivateDocument
        private void OpenAndActivateDocumentCheck(Autodesk.Revit.DB.ModelPath modelPath, Autodesk.Revit.DB.OpenOptions openOptions)
        {
            // Checks run in order: null path, null options, empty user-visible path, then local
            // existence; only the first failure is reported.
            if (modelPath == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException(nameof(modelPath));
            }

            if (openOptions == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException(nameof(openOptions));
            }

            string path = Autodesk.Revit.DB.ModelPathUtils.ConvertModelPathToUserVisiblePath(modelPath);
            // An empty user-visible path is reported as a null modelPath argument.
            if (string.IsNullOrEmpty(path))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException(nameof(modelPath));
            }

            // Existence is tested on the native model path through ExistsOnLocal; a missing file
            // raises FileNotFoundException.
            if (!NativeMethods.ExistsOnLocal(modelPath.getProxyAsModelPathProxy().getNativeObjectAsModelPath()))
            {
                throw new Autodesk.Revit.Exceptions.FileNotFoundException("The document to be opened does not exist.");
            }
        }

        internal UIDocument OpenAndActivateDocumentInternal(string fileName, bool isAudit)
        {
            // Options are built here: auditing follows isAudit, and the document stays attached to
            // central with DoNotDetach.
            Autodesk.Revit.DB.OpenOptions openOptions = new Autodesk.Revit.DB.OpenOptions();
            openOptions.Audit = isAudit;
            openOptions.DetachFromCentralOption = Autodesk.Revit.DB.DetachFromCentralOption.DoNotDetach;


            // The file name is wrapped as a FilePath so the same checks used for model paths
            // apply.
            Autodesk.Revit.DB.ModelPath modelPath = new Autodesk.Revit.DB.FilePath(fileName);

            // Runs before the extension test, so a missing file is reported as not found even when
            // its extension is also wrong.
            OpenAndActivateDocumentCheck(modelPath, openOptions);

            bool isRvt = false;
            // The extension test ignores case under the current culture. 'Tower.RFA' passes, while
            // 'Tower.dwg' or a name with no extension throws ArgumentException.
            if (fileName.EndsWith(".rvt", true, null) || fileName.EndsWith(".rte", true, null)
                || fileName.EndsWith(".rfa", true, null) || fileName.EndsWith(".rft", true, null))
            {
                isRvt = true;
            }
            if (!isRvt)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The file is not a Revit document.", "modelPath");
            }
            // If ReadOnly is false, we don't detach.
            return OpenAndActivateDocument(modelPath, openOptions, false);
        }
        #endregion


        #region Implementation of RibbonBar and RibbonPanel



        #region CreateRibbonTab, CreateRibbonPanel, GetRibbonPanels

        /// <summary>
        /// Create a ribbon tab. 
        /// The tab name should be unique for a particular user's ribbon system and its cmd env.config.
        /// </summary>
        /// <param name="tabName">
        /// The name of the ribbon tab. It cannot be null, empty string nor should it begin with a '$' character.
        /// </param>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentException">
        /// Raised if the tadName is null, empty string or it begins with a '$' character.
        /// Raised if the tadName has been occupied by an existing ribbon tab.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        /// Raised if too many ribbon tabs have been created by Revit API.
        /// (defined as Revit magic number inside Revit code.)
        /// </exception>
        public virtual void CreateRibbonTab(string tabName)
        {
            // paramName is passed into the check and the exception below, so failures name the
            // tabName argument.
            string paramName = "tabName";
            CheckResourceString(tabName, paramName);

            // Duplicates are found by searching the live ribbon, so the names of built-in tabs
            // missing from m_ItemsNameDictionary are also rejected.
            if (UIFramework.RevitRibbonControl.RibbonControl.FindTab(tabName) != null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The tab with the input name exists already.", paramName);
            }

            AR.RibbonTabCollection tabcol = UIFramework.RevitRibbonControl.RibbonControl.Tabs;

            // Add in UI Ribbon before the first contextual tab or the "Modify" tab, if either exists.
            // Otherwise, add it in the end, even after AddIns.
            int nIndex = 0;
            // The count includes the three built-in entries from InitRibbonPanelsDictionary. With
            // only those and tabs made here, the twenty-first call finds 23 entries and throws
            // before the ribbon is changed.
            if (m_ItemsNameDictionary.Count >= 23)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Too many tabs have been created by the API. Instead, you may add your Ribbon Panels to the Add-Ins tab.");
            }

            // nIndex stops at the first contextual or Modify tab. For tabs A, B, Modify it ends at
            // 2, so the new tab goes between B and Modify; with neither kind present it equals
            // Count and the tab is appended.
            for (; nIndex < tabcol.Count; nIndex++)
            {
                AR.RibbonTab ribbonTab = tabcol[nIndex];
                if (ribbonTab.IsContextualTab || ribbonTab.Id == "Modify")
                {
                    break;
                }
            }
        
            AR.RibbonTab t = new AR.RibbonTab();
            // Name, Title and Id all take tabName, so the displayed title and the identifier later
            // passed as the tab id to panel lookups are the same string.
            t.Name = tabName;
            t.Title = tabName;
            t.Id = tabName;
            UIFramework.RevitRibbonControl.RibbonControl.Tabs.Insert(nIndex, t);

            // The tab is registered only after it is inserted into the ribbon; its new empty panel
            // map raises the count that the limit above measures.
            m_ItemsNameDictionary.Add(tabName, new Dictionary<string, RibbonPanel>());
        }

        /// <summary>
        /// Create a ribbon panel in specified existing Tab.
        /// The panel name should be unique for a particular user's ribbon system and its cmd env.config.
        /// </summary>
        /// <param name="tab">
        ///  Indicate the existing tab to create a panel in it.
        /// </param>
        /// <param name="panelName">
        /// The name of the ribbon panel. It cannot be null, empty string nor should it begin with a '$' character.
        /// </param>
        /// <returns>
        /// The created ribbon panel.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// Raised if the panelName is null or empty string.
        /// Raised if the panelName has been occupied by an existing ribbon panel.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        /// Raised if the Tab member specified in the parameters does not exist in current ribbon control.
        /// Raised if too many ribbon panels have been created by Revit API.
        /// (defined as Revit magic number inside Revit code.)
        /// </exception>
        public virtual RibbonPanel CreateRibbonPanel(Tab tab, string panelName)
        {
            // The enum is mapped to its ribbon tab id, and the string overload does all checking
            // and creation.
            string tabName = UIFramework.RevitRibbonControl.getTabId(tab);
            return CreateRibbonPanel(tabName, panelName);
        }

        /// <summary>
        /// Create a ribbon panel in the tab 'Add-Ins'.
        /// </summary>
        /// <param name="panelName">
        /// The name of the ribbon panel. It cannot be null, empty string nor should it begin with a '$' character.
        /// </param>
        /// <returns>
        /// The created ribbon panel.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// Raised if the panelName is null or empty string.
        /// Raised if the panelName has been occupied by an existing ribbon panel.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        /// Raised if too many ribbon panels have been created by Revit API.
        /// (defined as Revit magic number inside Revit code.)
        /// </exception>
        public virtual RibbonPanel CreateRibbonPanel(string panelName)
        {
            // Shorthand for the Tab.AddIns overload, which resolves the tab id and continues to
            // the string overload.
            return CreateRibbonPanel(Tab.AddIns, panelName);
        }

        /// <summary>
        ///  Create a ribbon panel in the specified user created tab.
        ///  The panel name should be unique for a particular user's ribbon system and its cmd env.config.
        /// </summary>
        /// <param name="tabName">
        /// The tab name specifies which ribbon tab to create the panel in it.
        /// </param>
        /// <param name="panelName">
        /// The name of the ribbon panel. It cannot be null, empty string nor should it begin with a '$' character.
        /// </param>
        /// <returns>
        /// The created ribbon panel.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Raised if the panelName is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        ///  Raised if the panelName is empty string.
        ///  Raised if the panelName has been occupied.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentOutOfRangeException">
        ///  Raised if the tabName is not created by CreateRibbonTab().
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        /// Raised if too many ribbon panels have been created by Revit API.
        /// (defined as Revit magic number inside Revit code.)
        /// </exception>
        public virtual RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            string paramName = "tabName";
            // Only tabName is checked here; panelName is passed on to addRibbonPanel as given.
            CheckResourceString(tabName, paramName);

            // found a UI tab with given name and add the panel in it.
            string panelId = addRibbonPanel(tabName, panelName);

            // The panel name should be unique for a particular user's ribbon system and its cmd env.config.
            // If the panel id already exist, it will be reused by current code.
            // Associated event handlers will be added to it.
            AR.RibbonPanel panel = UIFramework.RevitRibbonControl.getRibbonPanelById(tabName, panelId);
            // Each call returns a new wrapper around the ribbon panel found by the returned id,
            // and the wrapper records the tab it belongs to.
            return new RibbonPanel(panel, tabName);
        }

        /// <summary>
        /// Get all the ribbon panels in the specified tab.
        /// </summary>
        /// <param name="tabName">
        /// The tab name specifies which ribbon tab to retrieve panel from.
        /// </param>
        /// <returns>
        /// A list of RibbonPanels.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Raised if the tabName is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        ///  Raised if the tabName is empty string.
        ///  Raised if the tabName cannot be found in current ribbon control..
        /// </exception>
        public virtual List<RibbonPanel> GetRibbonPanels(string tabName)
        {
            string paramName = "tabName";
            // Checked as in CreateRibbonPanel; the panel list itself is built by the ribbon
            // control.
            CheckResourceString(tabName, paramName);

            return UIFramework.RevitRibbonControl.getRibbonPanels(tabName);
        }

        /// <summary>
        ///  Get all the ribbon panels in the specified tab.
        /// </summary>
        /// <param name="tab">
        /// The tab specifies which ribbon tab to retrieve panel from.
        /// It must be a enumeration member defined in the Tab enum.
        /// </param>
        /// <returns>
        /// A list of RibbonPanels.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Raised if the tab member is not defined in the Tab enum.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentOutOfRangeException">
        ///  Raised if the tab specified cannot be found at ribbon control.
        /// </exception>
        public virtual List<RibbonPanel> GetRibbonPanels(Tab tab)
        {
            // Maps the enum to its tab id; the no-argument overload reaches here with Tab.AddIns.
            string tabName = UIFramework.RevitRibbonControl.getTabId(tab);
            return GetRibbonPanels(tabName);
        }

        /// <summary>
        ///  Get all the ribbon panels in the 'Add-Ins' tab.
        /// </summary>
        /// <returns>
        /// A list of RibbonPanels.
        /// </returns>
        public virtual List<RibbonPanel> GetRibbonPanels()
        {
            return GetRibbonPanels(Tab.AddIns);
        }

        #endregion

        #endregion



        #region IExternalApplication

        /// <summary>
        ///  Returns the external applications that have been loaded.
        /// </summary>
        public virtual ExternalApplicationArray LoadedApplications
        {
            get
            {
                // A new array is built on each read from the global add-in list, and it keeps only
                // entries that are IExternalApplication. With three entries, one of which is not,
                // the result holds two, marked read-only before it is returned.
                ExternalApplicationArray externalApplicationArray = new ExternalApplicationArray();
                int count = APIExternalApplications.g_ExternalApplications.Count;
                for (int nIndex = 0; nIndex < count; nIndex++)
                {
                    IExternalApplication ext = APIExternalApplications.g_ExternalApplications[nIndex] as IExternalApplication;
                    if (ext != null)
                    {
                        externalApplicationArray.Append(ext);
                    }
                }
                externalApplicationArray.IsReadOnlyInternal = true;
                return externalApplicationArray;
            }
        }

        /// <summary>
        /// Returns the currently active AddInId (if any). 
        /// </summary>
        public Autodesk.Revit.DB.AddInId ActiveAddInId
        {
            get
            {
                // Yields null when no Application object is available; otherwise returns that
                // application's active add-in id.
                Autodesk.Revit.ApplicationServices.Application currentApp = Application;
                if (currentApp != null)
                {
                    return currentApp.ActiveAddInId;
                }
                return null;
            }
        }

        /// <summary>
        /// Loads a particular dynamic library at the specified path as an add-in.
        /// </summary>
        /// <param name="fileName">The path with the file name to be loaded.</param>
        /// <exception cref="ArgumentException">Raised if the file does not exist or is invalid for loading.</exception>
        /// <exception cref="InvalidOperationException">Raised if Revit is not in a state to load an add-in.</exception>
        public void LoadAddIn(string fileName)
        {
            // Passes false as the second argument to the two-argument LoadAddIn overload.
            LoadAddIn(fileName, false);
        }

        /// <summary>
        /// Loads the Package from the specified path.
        /// </summary>
        /// <param name="packageContentsPath">The package contents path.</param>
        /// <exception cref="ArgumentException">Raised if the package contents is invalid for loading.</exception>
        /// <exception cref="InvalidOperationException">Raised if Revit is not in a state to load a package.</exception>
        public void LoadPackageContents(string packageContentsPath)
        {
            // Passes false as the second argument to the two-argument LoadPackageContents
            // overload.
            LoadPackageContents(packageContentsPath, false);
        }

        #endregion

    }
}
