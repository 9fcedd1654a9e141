/*
 * Builds a RadioButtonGroup from its data by checking the name, creating a fresh ribbon group
 * control, wrapping it, copying the name and tooltip, and setting a large vertical layout with
 * text and image shown.
 */
using System.Windows.Controls;
using Autodesk.Revit.Exceptions;
using Autodesk.Windows;

namespace Autodesk.Revit.UI
{
	public class RadioButtonGroupData : RibbonItemData
	{
		internal static RadioButtonGroup createRadioButtonGroup(RadioButtonGroupData radioButtonGroupData, string parentId)
		{
			if (null == radioButtonGroupData)
			{
				throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonRadioButtonGroup.cpp", 125, "Autodesk::Revit::UI::RadioButtonGroupData::createRadioButtonGroup"), "radioButtonGroupData");
			}
			// The name is validated before any control is created, so a bad name leaves nothing
			// behind.
			CheckStringParameter(radioButtonGroupData.Name, "radioButtonGroupData.Name");
			RibbonRadioButtonGroup ribbonRadioButtonGroup = new RibbonRadioButtonGroup();
			RadioButtonGroup radioButtonGroup = new RadioButtonGroup(ribbonRadioButtonGroup, parentId);
			radioButtonGroup.Name = radioButtonGroupData.Name;
			// A null tooltip leaves the wrapper's tooltip as it was.
			if (radioButtonGroupData.ToolTip != null)
			{
				radioButtonGroup.ToolTip = radioButtonGroupData.ToolTip;
			}
			// Repeats the layout the RadioButtonGroup constructor sets and also turns on
			// ShowImage.
			ribbonRadioButtonGroup.Orientation = Orientation.Vertical;
			ribbonRadioButtonGroup.Size = RibbonItemSize.Large;
			ribbonRadioButtonGroup.ShowText = true;
			ribbonRadioButtonGroup.ShowImage = true;
			return radioButtonGroup;
		}

		public RadioButtonGroupData(string name)
			: base(name)
		{
		}
	}
}
