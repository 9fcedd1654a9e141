/*
 * Wraps a color selection proxy and ties its lifetime to this object. The public constructor
 * creates a new proxy; the internal one adopts an existing object. Dispose() and the finalizer
 * both go through Dispose(bool), but only the explicit path disposes the proxy.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class ColorSelectionDialog : IDisposable
    {
        internal ColorSelectionDialogProxy m_proxy;

        internal ColorSelectionDialog(object proxy)
        {
            // The as cast leaves m_proxy null when the object is not a ColorSelectionDialogProxy;
            // IsValidObject then throws NullReferenceException.
            m_proxy = proxy as ColorSelectionDialogProxy;
        }

        public ColorSelectionDialog()
        {
            m_proxy = ColorSelectionDialogProxy.Create();
        }

        // destructor
        ~ColorSelectionDialog()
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
        
        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // On the finalizer path disposing is false and nothing is touched, since the order in
            // which finalizers run is not defined and the proxy may already be gone.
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
                return getProxyAsColorSelectionDialogProxy().IsValidObject;
            }
        }
        
        internal ColorSelectionDialogProxy getProxy()
        {
            return m_proxy;
        }
        
        internal ColorSelectionDialogProxy getProxyAsColorSelectionDialogProxy()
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
            // Keeps the finalizer from running later, once the proxy has been released here.
            GC.SuppressFinalize(this);
        }
    }
}
