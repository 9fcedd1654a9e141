/*
 * Wraps a double-click options proxy handed in by internal code and releases it through the
 * standard dispose pattern. There is no public constructor, so instances come only from an
 * existing proxy object. An explicit Dispose disposes the proxy and suppresses finalization; the
 * finalizer reaches ReleaseUnmanagedResources with false, which leaves the proxy alone.
 */
using Autodesk.Revit.Proxy.UI;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.UI
{
    public class DoubleClickOptions : IDisposable
    {
        internal DoubleClickOptionsProxy m_proxy;
        
        internal DoubleClickOptions(object proxy)
        {
            // Any object that is not a DoubleClickOptionsProxy leaves m_proxy null, and
            // IsValidObject would then throw.
            m_proxy = proxy as DoubleClickOptionsProxy;
        }

        // destructor
        ~DoubleClickOptions()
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
        /// An override should keep the disposing test, because the finalizer path also ends here
        /// with false.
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
                return getProxyAsDoubleClickOptionsProxy().IsValidObject;
            }
        }
        
        internal DoubleClickOptionsProxy getProxy()
        {
            return m_proxy;
        }
        
        internal DoubleClickOptionsProxy getProxyAsDoubleClickOptionsProxy()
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
