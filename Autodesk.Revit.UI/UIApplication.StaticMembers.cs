/*
 * Holds the shared static state of the UI application: the tab-to-panel map and three command
 * event handler tables keyed by command id and add-in Guid. InitializeStaticMembers builds this
 * state once behind a guard flag. ReleasesStaticMembers clears and nulls it and resets the flag,
 * so setup can run again after a release. ReleaseUIApplicationSingleton releases this managed
 * state before the native singleton. The lookup methods read the handler tables and return null
 * when nothing is registered.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    public partial class UIApplication : IDisposable
    {
        /// <summary>
        /// Selects which handler table a lookup reads; getCommandEventDelegate accepts only
        /// Executed and CanExecute.
        /// </summary>
        internal enum CommandEventType
        {
            Executed,
            CanExecute,
            BeforeExecuted,
        }

        /// <summary>
        /// Indicates whether the running product is Revit Server.
        /// </summary>
        public bool ProductIsRS
        {
            get
            {
                // The native layer is asked on every read, and nothing is cached.
                return NativeMethods.ProductIsRS();
            }
        }

        internal static Dictionary<string, Dictionary<string, RibbonPanel>> RibbonItemDictionary
        {
            get
            {
                // Null after ReleasesStaticMembers until InitializeStaticMembers runs again.
                return m_ItemsNameDictionary;
            }
        }

        /**
        * Get the delegate registered by the add-in for the command and event type.
        */
        internal Delegate getCommandEventDelegate(uint revitCmdId, Guid addInId, CommandEventType cmdEventType)
        {
            // BeforeExecuted falls to the default case and throws; those handlers are read through
            // getBeforeCommandEventDelegate.
            Dictionary<uint, IDictionary<Guid, Delegate>> handlerDictionary;
            switch (cmdEventType)
            {
                case CommandEventType.Executed:
                    handlerDictionary = sm_ExecutedHandlerDictionary;
                    break;
                case CommandEventType.CanExecute:
                    handlerDictionary = sm_CanExecuteHandlerDictionary;
                    break;
                default:
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Invalid command event type.");
            }

            // Two-level lookup by command id and then add-in Guid. If command 42 has a handler
            // only for add-in A, asking for add-in B returns null, as does any unknown command id;
            // a command entry that holds a null map throws InternalException.
            if (handlerDictionary.ContainsKey(revitCmdId))
            {
                IDictionary<Guid, Delegate> handlers = handlerDictionary[revitCmdId];
                if (handlers == null)
                {
                    throw new Autodesk.Revit.Exceptions.InternalException("Empty handlers.");
                }
                if (handlers.ContainsKey(addInId))
                {
                    return handlers[addInId];
                }
            }
            return null;
        }

        /**
        * Get the delegates registered for the before-executed event of the command.
        */
        internal IDictionary<Guid, Delegate> getBeforeCommandEventDelegate(uint revitCmdId)
        {
            // Returns the whole per-add-in map for the command, so the caller sees the
            // before-executed handler of every add-in; an unknown command gives null.
            Dictionary<uint, IDictionary<Guid, Delegate>> handlerDictionary = sm_BeforeExecutedHandlerDictionary;
            if (handlerDictionary.ContainsKey(revitCmdId))
            {
                IDictionary<Guid, Delegate> handlers = handlerDictionary[revitCmdId];
                if (handlers == null)
                {
                    throw new Autodesk.Revit.Exceptions.InternalException("Empty handlers.");
                }
                return handlers;
            }
            return null;
        }

        private static void InitializeStaticMembers()
        {
            // The flag makes repeat calls do nothing until ReleasesStaticMembers clears it.
            if (!sm_bStaticMemberInitialized)
            {
                InitRibbonPanelsDictionary();
                sm_BeforeExecutedHandlerDictionary = new Dictionary<uint, IDictionary<Guid, Delegate>>();
                sm_ExecutedHandlerDictionary = new Dictionary<uint, IDictionary<Guid, Delegate>>();
                sm_CanExecuteHandlerDictionary = new Dictionary<uint, IDictionary<Guid, Delegate>>();
                InitializeDockingSupport();
                sm_bStaticMemberInitialized = true;
                sm_revitCommands = new Queue<RevitCommandId>();
            }
        }

        private static void ReleasesStaticMembers()
        {
            if (sm_bStaticMemberInitialized)
            {
                // Clearing runs inside try, so the finally block still nulls every field and
                // resets the flag even if CleanupDockingSupport or a Clear call throws.
                try
                {
                    if (sm_BeforeExecutedHandlerDictionary != null)
                    {
                        sm_BeforeExecutedHandlerDictionary.Clear();
                    }
                    if (sm_ExecutedHandlerDictionary != null)
                    {
                        sm_ExecutedHandlerDictionary.Clear();
                    }
                    if (sm_CanExecuteHandlerDictionary != null)
                    {
                        sm_CanExecuteHandlerDictionary.Clear();
                    }
                    if (sm_revitCommands != null)
                    {
                        sm_revitCommands.Clear();
                    }
                    CleanupDockingSupport();
                }
                finally
                {
                    // The ribbon map is nulled without being cleared; after this,
                    // RibbonItemDictionary returns null.
                    m_ItemsNameDictionary = null;
                    sm_BeforeExecutedHandlerDictionary = null;
                    sm_ExecutedHandlerDictionary = null;
                    sm_CanExecuteHandlerDictionary = null;
                    sm_bStaticMemberInitialized = false;
                    sm_revitCommands = null;
                }
            }
        }

        /**
        * Register the built-in tabs which may host API panels.
        */
        private static void InitRibbonPanelsDictionary()
        {
            // These three built-in tabs count toward the 23-entry limit in CreateRibbonTab.
            m_ItemsNameDictionary = new Dictionary<string, Dictionary<string, RibbonPanel>>();
            m_ItemsNameDictionary.Add("Add-Ins", new Dictionary<string, RibbonPanel>());
            m_ItemsNameDictionary.Add("Analyze", new Dictionary<string, RibbonPanel>());
            m_ItemsNameDictionary.Add("Debug", new Dictionary<string, RibbonPanel>());
        }

        internal static void ReleaseUIApplicationSingleton()
        {
            // Managed static state is released before the native singleton.
            ReleasesStaticMembers();
            NativeMethods.ReleaseUIApplicationSingleton();
        }
    }
}
