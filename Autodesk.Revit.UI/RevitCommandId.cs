/*
 * Wraps a command identifier proxy in a disposable public type. An instance gets its proxy in one
 * of two ways: from a name and number through an application-level factory, or from an existing
 * object via an as cast that yields null for any other type. IsValidObject asks the proxy for
 * validity. Dispose(true) disposes the proxy, while Dispose(false) releases nothing.
 */
using System;

namespace Autodesk.Revit.UI
{
    public class RevitCommandId : IDisposable
    {
        internal Autodesk.Revit.Proxy.UI.RevitCommandIdProxy m_proxy;

        internal RevitCommandId(String name, UInt32 id)
        {
            // The name and number go to PostableCmdIdFromStringAndInt without any checks here, and
            // whatever proxy it returns is stored.
            this.m_proxy = Autodesk.Revit.DB.APIAppInternal.PostableCmdIdFromStringAndInt(name, id);
        }

        internal RevitCommandId(Object proxy)
        {
            // An argument that is not a RevitCommandIdProxy leaves m_proxy null, which later makes
            // IsValidObject throw NullReferenceException.
            m_proxy = proxy as Autodesk.Revit.Proxy.UI.RevitCommandIdProxy;
        }

        private void OnDispose()
        {
            ReleaseUnmanagedResources(true);
        }

        private void OnFinalize()
        {
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        ///   Releases unmanaged resources and performs other cleanup operations before the
        ///   <see cref="RevitCommandId" /> is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposing">
        ///   <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void ReleaseUnmanagedResources(bool disposing)
        {
            // Only the disposing path touches the proxy, because during finalization it may
            // already have been collected.
            if (disposing)
            {
                // This check covers a failed as cast in the object constructor.
                if (m_proxy != null)
                {
                    ((IDisposable) m_proxy).Dispose();
                }
            }
        }

        /// <summary>
        ///   Whether this RevitCommandId object is still valid.
        /// </summary>
        public bool IsValidObject
        {
            get
            {
                // Validity is read from the proxy, so the answer reflects the proxy's state, not
                // this wrapper's.
                return (this.getProxyAsRevitCommandIdProxy().IsValidObject);
            }
        }

        /// <summary>
        ///   Retrieves the underlying proxy object.
        /// </summary>
        /// <returns> The proxy object. </returns>
        internal Autodesk.Revit.Proxy.UI.RevitCommandIdProxy getProxy()
        {
            return m_proxy;
        }

        internal Autodesk.Revit.Proxy.UI.RevitCommandIdProxy getProxyAsRevitCommandIdProxy()
        {
            return getProxy();
        }

        /// <summary>
        ///   Releases unmanaged resources and performs other cleanup operations before the RevitCommandId
        ///   is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposing">
        ///   <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                OnDispose();
            }
            else
            {
                OnFinalize();
            }
        }

        /// <summary>
        ///   Releases unmanaged resources and performs other cleanup operations before the
        ///   RevitCommandId is reclaimed by garbage collection.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The proxy is released before SuppressFinalize tells the garbage collector that no
            // finalizer needs to run.
            GC.SuppressFinalize(this);
        }
    }
}
