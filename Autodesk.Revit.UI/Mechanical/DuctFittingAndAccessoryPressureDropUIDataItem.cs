/*
 * Wraps a DuctFittingAndAccessoryPressureDropUIDataItemProxy object and releases it through the
 * dispose pattern. Instances are built only by internal code, from an existing proxy object.
 * IsValidObject forwards to the proxy. An explicit Dispose disposes the proxy and suppresses
 * finalization; the finalizer path disposes nothing.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.UI.Mechanical;

namespace Autodesk.Revit.UI.Mechanical
{
    public class DuctFittingAndAccessoryPressureDropUIDataItem : IDisposable
    {
        internal DuctFittingAndAccessoryPressureDropUIDataItemProxy m_proxy;
        
        internal DuctFittingAndAccessoryPressureDropUIDataItem(object proxy)
        {
            // A mismatched type leaves m_proxy null; ReleaseUnmanagedResources skips the null, but
            // IsValidObject would throw.
            m_proxy = proxy as DuctFittingAndAccessoryPressureDropUIDataItemProxy;
        }

        // destructor
        ~DuctFittingAndAccessoryPressureDropUIDataItem()
        {
            Dispose(false);
        }

        private void releaseOnDispose()
        {
            ReleaseUnmanagedResources(true);
        }

        private void releaseOnFinalize()
        {
            ReleaseUnmanagedResources(false);
        }
        
        /// <summary>
        /// The null test lets disposal complete even when the constructor received an object of the
        /// wrong type.
        /// </summary>
        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                if (null != m_proxy)
                {
                    m_proxy.Dispose();
                }
            }
        }
        
        public bool IsValidObject
        {
            get
            {
                // Reads the proxy's own flag; nothing is cached in this wrapper.
                return getProxyAsDuctFittingAndAccessoryPressureDropUIDataItemProxy().IsValidObject;
            }
        }
        
        internal DuctFittingAndAccessoryPressureDropUIDataItemProxy getProxy()
        {
            return m_proxy;
        }
        
        internal DuctFittingAndAccessoryPressureDropUIDataItemProxy getProxyAsDuctFittingAndAccessoryPressureDropUIDataItemProxy()
        {
            return getProxy();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                releaseOnDispose();
            }
            else
            {
                releaseOnFinalize();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
