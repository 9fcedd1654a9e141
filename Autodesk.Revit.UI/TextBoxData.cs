/*
 * Carries the settings for a ribbon text box and turns them into a TextBox wrapper around a new
 * ribbon control. createTextBox rejects null data, names the wrapper after the data, copies the
 * image, tooltip and contextual help onto it, and returns the wrapper.
 */
using System.Windows.Media;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.UI
{
    public class TextBoxData : RibbonItemData
    {
        private ImageSource m_image = null;
        public TextBoxData(string name) : base(name) 
        { 
        }

        public ImageSource Image
        {
            get { return m_image; }
            set { m_image = value; }
        }

        static internal TextBox createTextBox(TextBoxData textBoxData, string parentId)
        {
            // Null data is rejected before any ribbon control is built, so a failed call leaves no
            // half-made control behind.
            if (null == textBoxData)
            {
                throw new ArgumentNullException("textBoxData");
            }

            Argument.CheckStringForNull(textBoxData.Name, "textBoxData.Name");

            var ribbonTextBox = new Autodesk.Windows.RibbonTextBox();
            var textBox = new TextBox(ribbonTextBox, parentId) {Name = textBoxData.Name};

            // A null Image is skipped, so the wrapper keeps whatever image it starts with.
            if (null != textBoxData.Image)
            {
                textBox.Image = textBoxData.Image;
            }

            string toolTip = textBoxData.ToolTip;
            string longDescription = textBoxData.LongDescription;
            ImageSource toolTipImage = textBoxData.ToolTipImage;
            textBox.setupTooltip(toolTip, longDescription, toolTipImage);

            // Set the context help for the F1 Invoke
            ContextualHelp help = textBoxData.GetContextualHelp();
            if (null != help)
            {
                textBox.SetContextualHelp(help);
            }

            // Set unconditionally, including when no image was copied above.
            ribbonTextBox.ShowImage = true;

            return textBox;
        }
    }
}
