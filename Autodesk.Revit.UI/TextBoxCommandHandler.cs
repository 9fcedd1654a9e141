/*
 * Routes ribbon text box commands to the API layer. CanExecute accepts only an enabled, visible
 * RibbonTextBox. Execute looks up the API TextBox that wraps the control and raises its
 * enter-pressed event.
 */
using System;
using System.Windows.Input;
using Autodesk.Windows;

namespace Autodesk.Revit.UI
{
    class TextBoxCommandHandler : ICommand
    {
        public virtual bool CanExecute(object parameter)
        {
            RibbonTextBox rib = parameter as RibbonTextBox;

            // We only want to return True if (1) the control being passed in is a ribbon textbox, (2) its
            // IsEnabled property is true, and (3) the control is visible.  We could be cajoled into determining
            // whether the control is actually in the ribbon, but that seems like overkill.
            return (null != rib) ? rib.IsEnabled && rib.IsVisible : false;
        }

        public virtual void Execute(object parameter)
        {
            // Any other parameter, or a control with no API wrapper, is ignored without error;
            // Execute does not repeat the enabled and visible checks.
            RibbonTextBox rib = parameter as RibbonTextBox;

            // If the parameter is not a RibbonTextBox, this manager does nothing.
            if (null != rib)
            {
                TextBox tbx = TextBox.getAPIWrapperOfRibbonTextBox(rib);
                if (null != tbx)
                {
                    tbx.raiseEnterPressedEvent();
                }
            }
        }

        public virtual event EventHandler CanExecuteChanged;

        protected virtual void raise_CanExecuteChanged(object sender, EventArgs e)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the test and the call cannot turn handler into null.
            EventHandler handler = this.CanExecuteChanged;
            if (null != handler)
            {
                handler(sender, e);
                return;
            }
        }
    }
}
