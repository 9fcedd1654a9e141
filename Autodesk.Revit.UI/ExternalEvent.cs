/*
 * Wraps a native external event built around an add-in's IExternalEventHandler. An instance
 * reaches the native object either through an owned pointer or through a weak reference, and
 * getNativeObject prefers the owned pointer. Create and CreateJournalable differ only in the flag
 * they pass to CreateInternal.
 */
using System;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A class that represents an external event which an add-in can raise.
    /// </summary>
    public partial class ExternalEvent : IDisposable
    {
        private readonly NativeEventWeakReference m_wpRefObject;
        private unsafe global::ExternalEvent* m_pOwnedObject;

        /// <summary>
        /// Creates an instance of external event.
        /// </summary>
        public static ExternalEvent Create(IExternalEventHandler handler)
        {
            return CreateInternal(handler, false);
        }

        /// <summary>
        /// Creates an instance of external event which is recorded in journals.
        /// </summary>
        public static ExternalEvent CreateJournalable(IExternalEventHandler handler)
        {
            return CreateInternal(handler, true);
        }

        /// <summary>
        /// Falls back to the weak reference only when no owned pointer is set; that path checks the
        /// reference and its target before returning.
        /// </summary>
        protected unsafe global::ExternalEvent* getNativeObject()
        {
            global::ExternalEvent* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                return ownedObject;
            }
            return m_wpRefObject.getValidPtr();
        }

        internal unsafe global::ExternalEvent* getNativeObjectAsExternalEvent()
        {
            return getNativeObject();
        }

        ~ExternalEvent()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // The finally block disposes the weak reference even if releasing native
                    // resources throws; the finalizer path does not dispose it.
                    ReleaseUnmanagedResources(true);
                }
                finally
                {
                    m_wpRefObject.Dispose();
                }
            }
            else
            {
                ReleaseUnmanagedResources(false);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
