/*
 * Wraps a DuctFittingAndAccessoryPressureDropUIDataProxy object with the same lifetime handling as
 * the item wrapper. An internal constructor adopts an existing proxy, and IsValidObject forwards
 * to it. Disposal runs from Dispose() to Dispose(true), releaseOnDispose,
 * ReleaseUnmanagedResources(true) and finally the proxy's Dispose.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.UI.Mechanical;

namespace Autodesk.Revit.UI.Mechanical
{
    public class DuctFittingAndAccessoryPressureDropUIData : IDisposable
    {
        internal DuctFittingAndAccessoryPressureDropUIDataProxy m_proxy;
        
        internal DuctFittingAndAccessoryPressureDropUIData(object proxy)
        {
            // The as cast yields null for other types, and IsValidObject then throws.
            m_proxy = proxy as DuctFittingAndAccessoryPressureDropUIDataProxy;
        }

        // destructor
        ~DuctFittingAndAccessoryPressureDropUIData()
        {
            // Runs only if Dispose() was never called; it passes false, so the proxy is not
            // touched here.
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
                return getProxyAsDuctFittingAndAccessoryPressureDropUIDataProxy().IsValidObject;
            }
        }
        
        internal DuctFittingAndAccessoryPressureDropUIDataProxy getProxy()
        {
            return m_proxy;
        }
        
        internal DuctFittingAndAccessoryPressureDropUIDataProxy getProxyAsDuctFittingAndAccessoryPressureDropUIDataProxy()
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
            // Without this, the finalizer would still run after an explicit dispose and call
            // Dispose(false).
            GC.SuppressFinalize(this);
        }
    }
}
