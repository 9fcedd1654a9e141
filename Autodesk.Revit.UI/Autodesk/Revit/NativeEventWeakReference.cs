/*
 * Holds a native weak pointer to an external event and hands out its target only after validation.
 */
using System;

namespace Autodesk.Revit
{
    internal class NativeEventWeakReference : IDisposable
    {
        private unsafe NativeWeakPointer* m_weakPtr;

        internal unsafe global::ExternalEvent* getValidPtr()
        {
            // Checks the weak pointer, reads its target, then checks the target before returning
            // it.
            NativeMethods.validateManagedInstance(m_weakPtr);
            global::ExternalEvent* nativeEvent = NativeMethods.getWeakPointerTarget(m_weakPtr);
            NativeMethods.validateNativeInstance(nativeEvent);
            return nativeEvent;
        }

        private unsafe void deleteWeakPointer()
        {
            try
            {
                NativeWeakPointer* weakPtr = m_weakPtr;
                if (weakPtr != null)
                {
                    NativeMethods.destroyWeakPointer(weakPtr);
                }
            }
            finally
            {
                // Nulled in finally, so later calls find no pointer and do nothing.
                m_weakPtr = null;
            }
        }

        ~NativeEventWeakReference()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            deleteWeakPointer();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
