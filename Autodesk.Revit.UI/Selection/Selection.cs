/*
 * Lets plug-in code ask the user to pick elements, points, edges, faces, boxes and rectangles by
 * forwarding each request to a native scope behind the wrapped selection proxy. Each object and
 * rectangle overload follows the same steps: it fetches the proxy, casts the proxy's native object
 * to a ModScope pointer, opens an APIFunctionContextScope named after the public method, checks
 * its arguments and calls PickHelper or PickElementsByRectangleHelper. Wherever an overload omits
 * a filter, prompt or preselection, it passes null in that place. PickObject keeps only the first
 * returned reference, while PickObjects returns the helper's list and first checks any preselected
 * references against the object type. The point and box overloads delegate to fuller overloads.
 */
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ArgumentNullException = Autodesk.Revit.Exceptions.ArgumentNullException;
using ArgumentOutOfRangeException = Autodesk.Revit.Exceptions.ArgumentOutOfRangeException;
using InvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;

namespace Autodesk.Revit.UI.Selection
{
    public partial class Selection : IDisposable
    {
        /// <summary>
        /// Reached only from Dispose(true), and it passes true so that the wrapped proxy gets
        /// disposed.
        /// </summary>
        private void OnDispose()
        {
            ReleaseUnmanagedResources(true);
        }

        /// <summary>
        /// Reached from Dispose(false), and it passes false, so no managed object (including the
        /// proxy) is touched on this path.
        /// </summary>
        private void OnFinalize()
        {
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        ///   Releases unmanaged resources and performs other cleanup operations before the
        ///   <see cref="Selection" /> is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposing">
        ///   <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void ReleaseUnmanagedResources(bool disposing)
        {
            // Managed members such as m_proxy are released only when disposing is true. This
            // follows the standard dispose pattern: on a finalization path, other managed objects
            // may already have been finalized. With false, this method does nothing.
            if (disposing)
            {
                // m_proxy is null when the constructor received an object that was not a
                // SelectionProxy, and this check keeps that case from calling Dispose on null.
                if (m_proxy != null)
                {
                    ((IDisposable) m_proxy).Dispose();
                }
            }
        }

        /// <summary>
        ///   Prompts user to select a single element or point on an element.
        /// </summary>
        /// <param name="objectType"> Type of object that the user can selects.</param>
        /// <param name="selectionFilter"> Selection filter object to filter what they can select </param>
        /// <param name="statusPrompt"> A status bar prompt. </param>
        /// <returns>
        ///   A Reference to the selected object.
        /// </returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentOutOfRangeException">
        ///   This exception is thrown if parameter objectType does not a valid value.
        ///   Please refer to Revit::UI::Selection::ObjectType.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">
        ///   This exception is thrown if parameter selectionFilter is null.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">
        ///   This exception is thrown if parameter statusPrompt is null.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.OperationCanceledException">
        ///   This exception is thrown if the selection is cancelled by user. It is thrown no matter
        ///   if user presses Esc key or unchecks all checkbox in dialog box of multicategory element.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        ///   This exception is throw if use is trying to select on multi-category element and pick multiple elements in dialog.
        /// </exception>
        public unsafe Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, String statusPrompt)
        {
            // The proxy comes straight from m_proxy. If that field is null, calling
            // getNativeObjectAsModScope on it throws a NullReferenceException before any argument
            // check runs.
            var selectionProxy = this.getProxyAsSelectionProxy();
            // The native object is reinterpreted as a ModScope pointer, which is why the method is
            // declared unsafe. Every later call in this method goes through this pointer.
            var native = (ModScope*) selectionProxy.getNativeObjectAsModScope();

            // The label is the public method name. All four PickObject overloads use the same
            // label, so the context scope carries the same name whichever overload the caller
            // chose.
            String APIFunctionNameStr = "PickObject";
            // The scope is built from the native API context before any validation, so it already
            // exists when one of the argument exceptions below is thrown.
            APIFunctionContextScope functionContextScope = new APIFunctionContextScope(native->get_APIContext(), APIFunctionNameStr);

            // Enum.IsDefined accepts only values that match a named ObjectType member. A value
            // made by casting an arbitrary integer, such as (ObjectType)999, fails here and raises
            // ArgumentOutOfRangeException. Because this check comes first, an invalid type
            // combined with a null filter reports the type, not the filter.
            if (!Enum.IsDefined(typeof(ObjectType), objectType))
            {
                // The FunctionId gives the exception a location and function name, next to the
                // parameter name and a hint pointing to ObjectType.
                throw new ArgumentOutOfRangeException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 297, "Autodesk::Revit::UI::Selection::Selection::PickObject"), "objectType", "Please refer to Revit::UI::Selection::ObjectType.");
            }

            // The exception raised for a null filter names the parameter pSelFilter, not
            // selectionFilter.
            if (selectionFilter == null)
            {
                throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 300, "Autodesk::Revit::UI::Selection::Selection::PickObject"), "pSelFilter");
            }

            // Only null is rejected here. An empty string passes this check and is forwarded as
            // the prompt.
            if (statusPrompt == null)
            {
                throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 303, "Autodesk::Revit::UI::Selection::Selection::PickObject"), "statusPrompt");
            }

            // false asks the helper for a single pick, and null fills the preselection position
            // because single picks take no preselected references. The helper still answers with a
            // list.
            IList<Reference> refs = native->PickHelper(objectType, false, selectionFilter, statusPrompt, null);
            // Both a null list and an empty list are guarded. When the list holds several
            // references only the first is returned, so for [r1, r2] the result is r1.
            if ((refs != null) && (refs.Count > 0))
            {
                return refs[0];
            }

            // A null or empty result from the helper becomes a null return rather than an
            // exception, so callers must check the result for null.
            return null;
        }

        /// <summary>
        ///   Prompts user to select a single element or point on an element.
        /// </summary>
        /// <param name="objectType"> Type of object that the user can selects.</param>
        /// <param name="selectionFilter"> Selection filter object to filter what they can select </param>
        /// <returns>
        ///   A Reference to the selected object.
        /// </returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentOutOfRangeException">
        ///   This exception is thrown if parameter objectType does not a valid value.
        ///   Please refer to Revit::UI::Selection::ObjectType.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">
        ///   This exception is thrown if parameter selectionFilter is null.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.OperationCanceledException">
        ///   This exception is thrown if the selection is cancelled by user. It is thrown no matter
        ///   if user presses Esc key or unchecks all checkbox in dialog box of multicategory element.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        ///   This exception is throw if use is trying to select on multi-category element and pick multiple elements in dialog.
        /// </exception>
        public unsafe Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter)
        {
            // Same sequence as the overload above: proxy, native scope, context scope, then
            // validation. This overload has a filter but no prompt to check.
            var selectionProxy = this.getProxyAsSelectionProxy();
            var native = (ModScope*) selectionProxy.getNativeObjectAsModScope();

            String APIFunctionNameStr = "PickObject";
            APIFunctionContextScope functionContextScope = new APIFunctionContextScope(native->get_APIContext(), APIFunctionNameStr);

            // The type check again runs before the filter check, so an undefined type is reported
            // even when the filter is also null.
            if (!Enum.IsDefined(typeof(ObjectType), objectType))
            {
                throw new ArgumentOutOfRangeException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 276, "Autodesk::Revit::UI::Selection::Selection::PickObject"), "objectType", "Please refer to Revit::UI::Selection::ObjectType.");
            }

            // A null filter is rejected under the parameter name pSelFilter, as in the
            // four-argument overload.
            if (selectionFilter == null)
            {
                throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 279, "Autodesk::Revit::UI::Selection::Selection::PickObject"), "pSelFilter");
            }

            // null goes in the prompt position, so the helper receives a filter but no status
            // prompt.
            IList<Reference> refs = native->PickHelper(objectType, false, selectionFilter, null, null);
            if ((refs != null) && (refs.Count > 0))
            {
                // Same first-reference rule as above: extra references in the list are dropped.
                return refs[0];
            }

            // A null or empty helper result leads here.
            return null;
        }

        /// <summary>
        ///   Prompts user to select a single element or point on an element.
        /// </summary>
        /// <param name="objectType"> Type of object that the user can selects.</param>
        /// <param name="statusPrompt"> A status bar prompt. </param>
        /// <returns>
        ///   A Reference to the selected object.
        /// </returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentOutOfRangeException">
        ///   This exception is thrown if parameter objectType does not a valid value.
        ///   Please refer to Revit::UI::Selection::ObjectType.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">
        ///   This exception is thrown if parameter statusPrompt is null.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.OperationCanceledException">
        ///   This exception is thrown if the selection is cancelled by user. It is thrown no matter
        ///   if user presses Esc key or unchecks all checkbox in dialog box of multicategory element.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        ///   This exception is throw if use is trying to select on multi-category element and pick multiple elements in dialog.
        /// </exception>
        public unsafe Reference PickObject(Autodesk.Revit.UI.Selection.ObjectType objectType, String statusPrompt)
        {
            // The parameter type is written with its full namespace, but it is the same ObjectType
            // used by the other overloads.
            var selectionProxy = this.getProxyAsSelectionProxy();
            var native = (ModScope*) selectionProxy.getNativeObjectAsModScope();

            var APIFunctionNameStr = "PickObject";
            var functionContextScope = new APIFunctionContextScope(native->get_APIContext(), APIFunctionNameStr);

            // An undefined object type fails before the prompt is looked at.
            if (!Enum.IsDefined(typeof(ObjectType), objectType))
            {
                throw new ArgumentOutOfRangeException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 255, "Autodesk::Revit::UI::Selection::Selection::PickObject"), "objectType", "Please refer to Revit::UI::Selection::ObjectType.");
            }

            // A null prompt is rejected. No filter is checked because this overload takes none.
            if (statusPrompt == null)
            {
                throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 258, "Autodesk::Revit::UI::Selection::Selection::PickObject"), "statusPrompt");
            }

            // null goes in the filter position, so the pick runs without a plug-in filter.
            var refs = native->PickHelper(objectType, false, null, statusPrompt, null);
            if ((refs != null) && (refs.Count > 0))
            {
                // Only the first reference of a non-empty list is returned.
                return refs[0];
            }

            // Callers receive null, not an exception, when the helper gives back nothing.
            return null;
        }

        /// <summary>
        ///   Prompts user to select a single element or point on an element.
        /// </summary>
        /// <param name="objectType"> Type of object that the user can selects.</param>
        /// <returns>
        ///   A Reference to the selected object.
        /// </returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentOutOfRangeException">
        ///   This exception is thrown if parameter objectType does not a valid value.
        ///   Please refer to Revit::UI::Selection::ObjectType.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.OperationCanceledException">
        ///   This exception is thrown if the selection is cancelled by user. It is thrown no matter
        ///   if user presses Esc key or unchecks all checkbox in dialog box of multicategory element.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        ///   This exception is throw if use is trying to select on multi-category element and pick multiple elements in dialog.
        /// </exception>
        public unsafe Reference PickObject(ObjectType objectType)
        {
            // The shortest single-pick overload; only the object type is validated before picking.
            var selectionProxy = this.getProxyAsSelectionProxy();
            var native = (ModScope*) selectionProxy.getNativeObjectAsModScope();

            var APIFunctionNameStr = "PickObject";
            var functionContextScope = new APIFunctionContextScope(native->get_APIContext(), APIFunctionNameStr);

            // This is the only argument check in this overload.
            if (!Enum.IsDefined(typeof(ObjectType), objectType))
            {
                throw new ArgumentOutOfRangeException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 237, "Autodesk::Revit::UI::Selection::Selection::PickObject"), "objectType", "Please refer to Revit::UI::Selection::ObjectType.");
            }

            // All three optional inputs are null (no filter, no prompt, no preselection), and
            // false still requests a single pick.
            IList<Reference> refs = native->PickHelper(objectType, false, null, null, null);
            if ((refs != null) && (refs.Count > 0))
            {
                // The first reference is the result, as in the other PickObject overloads.
                return refs[0];
            }

            // Reached for a null or empty helper result.
            return null;
        }

        /// <summary>
        ///   Prompts user to select one or more elements or points on an element.
        /// </summary>
        /// <param name="objectType"> Type of object that the user can selects.</param>
        /// <param name="selectionFilter"> Selection filter object to filter what they can select </param>
        /// <param name="statusPrompt"> A status bar prompt. </param>
        /// <param name="pPreSelected">
        ///   A list of objects picked already. The picking process will start from here and also return the previous selected items.
        /// </param>
        /// <returns>
        ///   A Reference list of selected objects.
        /// </returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentOutOfRangeException">
        ///   This exception is thrown if parameter objectType does not a valid value.
        ///   Please refer to Revit::UI::Selection::ObjectType.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">
        ///   This exception is thrown if parameter pPreSelected is null.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        ///   This exception is thrown if input of parameter pPreSelected has invalid object references.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.OperationCanceledException">
        ///   This exception is thrown if the selection is cancelled by user. It is thrown no matter
        ///   if user presses Esc key or unchecks all checkbox in dialog box of multicategory element.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        ///   This exception is throw if use is trying to select on multi-category element and pick multiple elements in dialog.
        /// </exception>
        public unsafe IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, String statusPrompt,
                                            IList<Reference> pPreSelected)
        {
            // Unlike the other PickObjects overloads, this one accepts a preselection, which it
            // checks against objectType item by item before any picking starts.
            var selectionProxy = this.getProxyAsSelectionProxy();
            var native = (ModScope*) selectionProxy.getNativeObjectAsModScope();

            var APIFunctionNameStr = "PickObjects";
            var functionContextScope = new APIFunctionContextScope(native->get_APIContext(), APIFunctionNameStr);

            // The type check precedes the list check, so an undefined objectType with a null list
            // reports objectType.
            if (!Enum.IsDefined(typeof(ObjectType), objectType))
            {
                throw new ArgumentOutOfRangeException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 394, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), "objectType", "Please refer to Revit::UI::Selection::ObjectType.");
            }

            // A null list is rejected, but an empty list passes and skips the loop below entirely.
            // In this overload, selectionFilter and statusPrompt are passed to the helper as
            // given.
            if (pPreSelected == null)
            {
                throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 397, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), "pPreSelected");
            }

            // The whole list is checked before PickHelper is called. The first reference that
            // fails its check throws InvalidOperationException, so no picking happens if any item
            // is rejected. For example, with objectType Face and references [face, face, edge],
            // the first two pass and the third throws.
            for (int i = 0; i < pPreSelected.Count; ++i)
            {
                // objectType does not change between iterations, so every item in the list is held
                // to the same rule.
                switch (objectType)
                {
                    case ObjectType.Element:
                    {
                        // The raw Pick pointer is read from the reference so that its contents can
                        // be inspected.
                        Pick* pick = (Pick*) pPreSelected[i].getPick();

                        // For Element, a reference passes only when its pick is empty. Any
                        // reference that carries pick data is rejected.
                        if (!pick->isEmpty())
                        {
                            throw new InvalidOperationException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 413, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), "pPreSelected has invalid object.");
                        }
                    }
                        break;

                    // For PointOnElement, any preselected item throws on the first iteration. The
                    // only accepted preselection for this type is therefore an empty list, which
                    // never enters the loop.
                    case ObjectType.PointOnElement:
                    {
                        throw new InvalidOperationException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 406, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), "PointOnElement is not siupported for input of preselected items.");
                    }

                    case ObjectType.Edge:
                    {
                        // The reference is resolved through the native scope to a managed object.
                        // The as cast yields null both when nothing comes back and when the object
                        // is not an Edge.
                        Autodesk.Revit.DB.Edge pEdge =
                            native->getProxyFromUid(pPreSelected[i]) as
                            Autodesk.Revit.DB.Edge;

                        // So a reference that resolves to a face, or does not resolve at all, is
                        // rejected for ObjectType.Edge.
                        if (null == pEdge)
                        {
                            throw new InvalidOperationException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 439, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), "pPreSelected has invalid object.");
                        }
                    }
                        break;

                    case ObjectType.Face:
                    {
                        // Same resolution as in the Edge case, but here the object must be a Face.
                        Autodesk.Revit.DB.Face pFace =
                            native->getProxyFromUid(pPreSelected[i]) as
                            Autodesk.Revit.DB.Face;

                        // A reference that resolves to anything other than a Face, or to nothing,
                        // is rejected for ObjectType.Face.
                        if (null == pFace)
                        {
                            throw new InvalidOperationException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 431, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), "pPreSelected has invalid object.");
                        }
                    }
                        break;

                    case ObjectType.Subelement:
                    {
                        // Subelement reads the pick the same way as the Element case but applies a
                        // different rule.
                        Pick* pick = (Pick*) pPreSelected[i].getPick();

                        // An empty pick is accepted outright; only a non-empty pick is inspected
                        // further.
                        if (!pick->isEmpty())
                        {
                            // A non-empty pick passes only when the type at index 0 is
                            // ElemPickType.Edge. Any other type at that index is rejected.
                            if (ElemPickType.Edge != pick->getType(0, true))
                            {
                                throw new InvalidOperationException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 423, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), "pPreSelected has invalid object.");
                            }
                        }
                    }
                        break;

                    // Any other defined ObjectType value gets no per-item check, so its
                    // preselected references go to the helper unexamined.
                    default:
                    {
                    }
                        break;
                }
            }

            // true requests multiple picks, and the validated list is forwarded. The helper's list
            // is returned as is, without the null or empty handling that PickObject applies.
            return native->PickHelper(objectType, true, selectionFilter, statusPrompt, pPreSelected);
        }

        /// <summary>
        ///   Prompts user to select one or more elements or points on an element.
        /// </summary>
        /// <param name="objectType"> Type of object that the user can selects.</param>
        /// <param name="selectionFilter"> Selection filter object to filter what they can select </param>
        ///<param name="statusPrompt"> A status bar prompt. </param>
        /// <returns>
        ///   A Reference list of selected objects.
        /// </returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentOutOfRangeException">
        ///   This exception is thrown if parameter objectType does not a valid value.
        ///   Please refer to Revit::UI::Selection::ObjectType.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">
        ///   This exception is thrown if parameter selectionFilter is null.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">
        ///   This exception is thrown if parameter statusPrompt is null.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.OperationCanceledException">
        ///   This exception is thrown if the selection is cancelled by user. It is thrown no matter
        ///   if user presses Esc key or unchecks all checkbox in dialog box of multicategory element.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        ///   This exception is throw if use is trying to select on multi-category element and pick multiple elements in dialog.
        /// </exception>
        public unsafe IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, String statusPrompt)
        {
            // Fetches the proxy and its native scope in one expression. A null m_proxy throws
            // NullReferenceException here, before any check.
            var native = (ModScope*) this.getProxyAsSelectionProxy().getNativeObjectAsModScope();

            var APIFunctionNameStr = "PickObjects";
            var functionContextScope = new APIFunctionContextScope(native->get_APIContext(), APIFunctionNameStr);

            // An undefined type fails before either reference argument is checked.
            if (!Enum.IsDefined(typeof(ObjectType), objectType))
            {
                throw new ArgumentOutOfRangeException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 366, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), "objectType", "Please refer to Revit::UI::Selection::ObjectType.");
            }

            // A null filter is rejected under the parameter name pSelFilter, matching the
            // single-pick overloads.
            if (selectionFilter == null)
            {
                throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 369, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), "pSelFilter");
            }

            // Only null is rejected; an empty prompt is accepted.
            if (statusPrompt == null)
            {
                throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 372, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), "statusPrompt");
            }

            // true asks for multiple picks, and null fills the preselection position. The helper's
            // list is returned directly.
            return native->PickHelper(objectType, true, selectionFilter, statusPrompt, null);
        }

        /// <summary>
        ///   Prompts user to select one or more elements or points on an element.
        /// </summary>
        /// <param name="objectType"> Type of object that the user can selects.</param>
        /// <param name="selectionFilter"> Selection filter object to filter what they can select </param>
        /// <returns>
        ///   A Reference list of selected objects.
        /// </returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentOutOfRangeException">
        ///   This exception is thrown if parameter objectType does not a valid value.
        ///   Please refer to Revit::UI::Selection::ObjectType.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">
        ///   This exception is thrown if parameter selectionFilter is null.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.OperationCanceledException">
        ///   This exception is thrown if the selection is cancelled by user. It is thrown no matter
        ///   if user presses Esc key or unchecks all checkbox in dialog box of multicategory element.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        ///   This exception is throw if use is trying to select on multi-category element and pick multiple elements in dialog.
        /// </exception>
        public unsafe IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter)
        {
            var native = (ModScope*) this.getProxyAsSelectionProxy().getNativeObjectAsModScope();

            var APIFunctionNameStr = "PickObjects";
            var functionContextScope = new APIFunctionContextScope(native->get_APIContext(), APIFunctionNameStr);

            // The type is validated before the filter.
            if (!Enum.IsDefined(typeof(ObjectType), objectType))
            {
                throw new ArgumentOutOfRangeException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 350, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), "objectType", "Please refer to Revit::UI::Selection::ObjectType.");
            }

            // The filter is the only reference argument here, so it is the only null check besides
            // the type check.
            if (selectionFilter == null)
            {
                throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 353, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), "pSelFilter");
            }

            // The prompt position receives null, so the multi pick runs with the filter alone.
            return native->PickHelper(objectType, true, selectionFilter, null, null);
        }

        /// <summary>
        ///   Prompts user to select one or more elements or points on an element.
        /// </summary>
        /// <param name="statusPrompt"> A status bar prompt. </param>
        /// <param name="objectType"> Type of object that the user can selects.</param>
        /// <returns>
        ///   A Reference list of selected objects.
        /// </returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentOutOfRangeException">
        ///   This exception is thrown if parameter objectType does not a valid value.
        ///   Please refer to Revit::UI::Selection::ObjectType.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">
        ///   This exception is thrown if parameter statusPrompt is null.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.OperationCanceledException">
        ///   This exception is thrown if the selection is cancelled by user. It is thrown no matter
        ///   if user presses Esc key or unchecks all checkbox in dialog box of multicategory element.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        ///   This exception is throw if use is trying to select on multi-category element and pick multiple elements in dialog.
        /// </exception> 
        public unsafe IList<Reference> PickObjects(ObjectType objectType, String statusPrompt)
        {
            var native = (ModScope*) this.getProxyAsSelectionProxy().getNativeObjectAsModScope();

            var APIFunctionNameStr = "PickObjects";
            var functionContextScope = new APIFunctionContextScope(native->get_APIContext(), APIFunctionNameStr);

            // The type check comes first, as in every PickObjects overload.
            if (!Enum.IsDefined(typeof(ObjectType), objectType))
            {
                throw new ArgumentOutOfRangeException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 334, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), "objectType", "Please refer to Revit::UI::Selection::ObjectType.");
            }

            // The prompt is the only reference argument here, so it is the only null check.
            if (statusPrompt == null)
            {
                throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 337, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), "statusPrompt");
            }

            // null fills the filter and preselection positions, and the helper's list is returned
            // unchanged.
            return native->PickHelper(objectType, true, null, statusPrompt, null);
        }

        /// <summary>
        ///   Prompts user to select one or more elements or points on an element.
        /// </summary>
        /// <param name="objectType"> Type of object that the user can selects.</param>
        /// <returns>
        ///   A Reference list of selected objects.
        /// </returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentOutOfRangeException">
        ///   This exception is thrown if parameter objectType does not a valid value.
        ///   Please refer to Revit::UI::Selection::ObjectType.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.OperationCanceledException">
        ///   This exception is thrown if the selection is cancelled by user. It is thrown no matter
        ///   if user presses Esc key or unchecks all checkbox in dialog box of multicategory element.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        ///   This exception is throw if use is trying to select on multi-category element and pick multiple elements in dialog.
        /// </exception> 
        public unsafe IList<Reference> PickObjects(ObjectType objectType)
        {
            // The simplest multi-pick overload validates nothing but the object type.
            var native = (ModScope*) this.getProxyAsSelectionProxy().getNativeObjectAsModScope();

            var APIFunctionNameStr = "PickObjects";
            var functionContextScope = new APIFunctionContextScope(native->get_APIContext(), APIFunctionNameStr);

            if (!Enum.IsDefined(typeof(ObjectType), objectType))
            {
                throw new ArgumentOutOfRangeException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 321, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), "objectType", "Please refer to Revit::UI::Selection::ObjectType.");
            }

            // All optional inputs are null, and true requests multiple picks.
            return native->PickHelper(objectType, true, null, null, null);
        }

        /// <summary>
        ///   Selects one point in space by moving the mouse.
        /// </summary>
        /// <returns>
        ///   The selected Point.
        /// </returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentOutOfRangeException">
        ///   This exception is thrown if parameter snapSettings does not a valid value.
        /// </exception>
        public Autodesk.Revit.DB.XYZ PickPoint(ObjectSnapTypes snapSettings, String statusPrompt)
        {
            // Only the prompt is checked here. snapSettings is not validated in this overload and
            // is passed on as given.
            if (statusPrompt == null)
            {
                throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 647, "Autodesk::Revit::UI::Selection::Selection::PickPoint"), "statusPrompt");
            }

            // The third argument is true in exactly the two overloads that take snapSettings, and
            // false in the two that do not.
            return PickPoint(snapSettings, statusPrompt, true);
        }

        /// <summary>
        ///   Selects one point in space by moving the mouse.
        /// </summary>
        /// <returns>
        ///   The selected Point.
        /// </returns>
        public Autodesk.Revit.DB.XYZ PickPoint(String statusPrompt)
        {
            // A null prompt is rejected with the same exception type as in the snap overload.
            if (statusPrompt == null)
            {
                throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 661, "Autodesk::Revit::UI::Selection::Selection::PickPoint"), "statusPrompt");
            }

            // With no snap argument, ObjectSnapTypes.None is passed together with false.
            return PickPoint(ObjectSnapTypes.None, statusPrompt, false);
        }

        /// <summary>
        ///   Selects one point in space by moving the mouse.
        /// </summary>
        /// <returns>
        ///   The selected Point.
        /// </returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentOutOfRangeException">
        ///   This exception is thrown if parameter snapSettings does not a valid value.
        /// </exception>
        public Autodesk.Revit.DB.XYZ PickPoint(ObjectSnapTypes snapSettings)
        {
            // The prompt position receives null directly, so there is nothing to check.
            return PickPoint(snapSettings, null, true);
        }

        /// <summary>
        ///   Selects one point in space by moving the mouse.
        /// </summary>
        /// <returns>
        ///   The selected Point.
        /// </returns>
        public Autodesk.Revit.DB.XYZ PickPoint()
        {
            // No snap setting and no prompt: None, null and false go to the three-argument
            // overload.
            return PickPoint(ObjectSnapTypes.None, null, false);
        }

        /// <summary>
        ///   User provides a style to pick a box 2/3d with no status prompt,the picked result has the same style with user provided style.
        /// </summary>
        /// <param name="style"> User style to pick a box 2/3d </param>
        /// <returns>
        ///   PickedBox
        /// </returns>
        public PickedBox PickBox(PickBoxStyle style)
        {
            // PickBox passes an empty string as its prompt, not null, unlike the PickPoint
            // overloads that take no prompt.
            return PickBox(style, "");
        }

        /// <summary>
        ///   Prompts user to select one or more elements using rectangle with filter.
        /// </summary>
        /// <param name="selectionFilter"> Selection filter object to filter what the user can select </param>
        /// <param name="statusPrompt"> A status bar prompt. </param>
        /// <returns> A Element list of selected objects.
        /// </returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">
        ///   This exception is thrown if parameter selectionFilter is null.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">
        ///   This exception is thrown if parameter statusPrompt is null.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.OperationCanceledException">
        ///   This exception is thrown if the selection is cancelled by user. It is thrown no matter
        ///   if user presses Esc key or unchecks all checkbox in dialog box of multicategory element.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        ///   This exception is throw if use is trying to select on multi-category element and pick multiple elements in dialog.
        /// </exception>
        public unsafe System.Collections.Generic.IList<Autodesk.Revit.DB.Element> PickElementsByRectangle(
            ISelectionFilter selectionFilter, String statusPrompt)
        {
            // Rectangle picking follows the same proxy, native scope and context scope steps as
            // the object picks. It takes no object type, so there is no enum check.
            var selectionProxy = this.getProxyAsSelectionProxy();
            var native = (ModScope*) selectionProxy.getNativeObjectAsModScope();

            var APIFunctionNameStr = "PickElementsByRectangle";
            var functionContextScope = new APIFunctionContextScope(native->get_APIContext(), APIFunctionNameStr);

            // A null filter is rejected under the parameter name pSelFilter.
            if (selectionFilter == null)
            {
                throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 537, "Autodesk::Revit::UI::Selection::Selection::PickElementsByRectangle"), "pSelFilter");
            }

            // Only null is rejected; an empty prompt passes through.
            if (statusPrompt == null)
            {
                throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 540, "Autodesk::Revit::UI::Selection::Selection::PickElementsByRectangle"), "statusPrompt");
            }

            // Both arguments go to PickElementsByRectangleHelper, which returns elements rather
            // than references. Its list is returned as is.
            return native->PickElementsByRectangleHelper(selectionFilter, statusPrompt);
        }

        /// <summary>
        ///   Prompts user to select one or more elements using rectangle with filter.
        /// </summary>
        /// <param name="selectionFilter"> Selection filter object to filter what the user can select </param>
        /// <returns> A Element list of selected objects.
        /// </returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">
        ///   This exception is thrown if parameter selectionFilter is null.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.OperationCanceledException">
        ///   This exception is thrown if the selection is cancelled by user. It is thrown no matter
        ///   if user presses Esc key or unchecks all checkbox in dialog box of multicategory element.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        ///   This exception is throw if use is trying to select on multi-category element and pick multiple elements in dialog.
        /// </exception>
        public unsafe System.Collections.Generic.IList<Autodesk.Revit.DB.Element> PickElementsByRectangle(
            ISelectionFilter selectionFilter)
        {
            var selectionProxy = this.getProxyAsSelectionProxy();
            var native = (ModScope*) selectionProxy.getNativeObjectAsModScope();

            var APIFunctionNameStr = "PickElementsByRectangle";
            var functionContextScope = new APIFunctionContextScope(native->get_APIContext(), APIFunctionNameStr);

            // This overload's only check is on the filter.
            if (selectionFilter == null)
            {
                throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 524, "Autodesk::Revit::UI::Selection::Selection::PickElementsByRectangle"), "pSelFilter");
            }

            // null goes in the prompt position, so the rectangle pick runs with the filter alone.
            return native->PickElementsByRectangleHelper(selectionFilter, null);
        }

        /// <summary>
        ///   Prompts user to select one or more elements using rectangle with a status prompt.
        /// </summary>
        /// <param name="statusPrompt"> A status bar prompt.</param>
        /// <returns> A Element list of selected objects.
        /// </returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">
        ///   This exception is thrown if parameter statusPrompt is null.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.OperationCanceledException">
        ///   This exception is thrown if the selection is cancelled by user. It is thrown no matter
        ///   if user presses Esc key or unchecks all checkbox in dialog box of multicategory element.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        ///   This exception is throw if use is trying to select on multi-category element and pick multiple elements in dialog.
        /// </exception>
        public unsafe System.Collections.Generic.IList<Autodesk.Revit.DB.Element> PickElementsByRectangle(String statusPrompt)
        {
            var selectionProxy = this.getProxyAsSelectionProxy();
            var native = (ModScope*) selectionProxy.getNativeObjectAsModScope();

            var APIFunctionNameStr = "PickElementsByRectangle";
            var functionContextScope = new APIFunctionContextScope(native->get_APIContext(), APIFunctionNameStr);

            // The prompt is the only argument and the only check.
            if (statusPrompt == null)
            {
                throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 511, "Autodesk::Revit::UI::Selection::Selection::PickElementsByRectangle"), "statusPrompt");
            }

            // null goes in the filter position, so every element the rectangle covers is offered
            // to the helper without a plug-in filter.
            return native->PickElementsByRectangleHelper(null, statusPrompt);
        }

        /// <summary>
        ///   Prompts user to select one or more elements using rectangle.
        /// </summary>
        /// <returns> A Element list of selected objects.
        /// </returns>
        /// <exception cref="Autodesk.Revit.Exceptions.OperationCanceledException">
        ///   This exception is thrown if the selection is cancelled by user. It is thrown no matter
        ///   if user presses Esc key or unchecks all checkbox in dialog box of multicategory element.
        /// </exception>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">
        ///   This exception is throw if use is trying to select on multi-category element and pick multiple elements in dialog.
        /// </exception>
        public unsafe System.Collections.Generic.IList<Autodesk.Revit.DB.Element> PickElementsByRectangle()
        {
            // No argument is validated here, but the context scope is still opened before the
            // helper runs.
            var selectionProxy = this.getProxyAsSelectionProxy();
            var native = (ModScope*) selectionProxy.getNativeObjectAsModScope();

            var APIFunctionNameStr = "PickElementsByRectangle";
            var functionContextScope = new APIFunctionContextScope(native->get_APIContext(), APIFunctionNameStr);

            // Both filter and prompt are null.
            return native->PickElementsByRectangleHelper(null, null);
        }

        /// <summary>
        ///   Whether this Selection object is still valid.
        /// </summary>
        public bool IsValidObject
        {
            get
            {
                // Validity comes from the proxy. A null m_proxy makes this getter throw
                // NullReferenceException rather than return false.
                return (this.getProxyAsSelectionProxy().IsValidObject);
            }
        }

        /// <summary>
        ///   Retrieves the underlying proxy object.
        /// </summary>
        /// <returns> The proxy object. </returns>
        internal SelectionProxy getProxy()
        {
            // Can return null when the constructor was given an object that is not a
            // SelectionProxy.
            return m_proxy;
        }

        /// <summary>
        /// Every picking overload and IsValidObject reach the proxy through this method, which
        /// simply returns getProxy().
        /// </summary>
        internal SelectionProxy getProxyAsSelectionProxy()
        {
            return getProxy();
        }

        /// <summary>
        ///   Releases unmanaged resources ad performs other cleanup operations before the Selection
        ///   is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposing">
        ///   <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // true, coming from the public Dispose, goes to OnDispose and releases the proxy.
            // false goes to OnFinalize and releases nothing.
            if (disposing)
            {
                OnDispose();
            }
            else
            {
                OnFinalize();
            }
        }

        #region IDisposable Members

        /// <summary>
        ///   Releases unmanaged resources and performs other cleanup operations before the
        ///   Selection is reclaimed by garbage collection.
        /// </summary>
        /// <remarks>
        ///   Calling Dispose allows the resources used by the Selection to be
        ///   reallocated for other purposes. For more information about Dispose, see
        ///   <see href="http://www.microsoft.com/resources/documentation/windows/xp/all/proddocs/en-us/Class1_Dispose_Example.htm">Implementing a Dispose Method</see>.
        /// </remarks>
        public void Dispose()
        {
            // Releases the proxy first. SuppressFinalize then tells the garbage collector not to
            // run a finalizer for this object, since its cleanup is already done.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// The current selection filter interface sent into Revit.
        internal static ISelectionFilter s_CurrentSelectionFilter = null;

        /// <summary>
        /// Set only by the constructor through an as cast, so it is null when the argument was
        /// another type. All members read it through getProxy, and ReleaseUnmanagedResources
        /// disposes it.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.Selection.SelectionProxy m_proxy;
    }
}
