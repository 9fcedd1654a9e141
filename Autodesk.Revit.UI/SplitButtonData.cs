/*
 * Builds a SplitButton from its data: validates name and text, creates a split-button control,
 * wraps it so split mode and sync are turned on, copies name, text, images and tooltip, and sizes
 * it like a pulldown.
 */
using System.Windows.Controls;
using Autodesk.Revit.Exceptions;
using Autodesk.Windows;

namespace Autodesk.Revit.UI
{
	public class SplitButtonData : PulldownButtonData
	{
		internal static SplitButton createSplitButton(SplitButtonData splitButtonData, bool standardSize, string parentId)
		{
			if (null == splitButtonData)
			{
				throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonSplitButton.cpp", 95, "Autodesk::Revit::UI::SplitButtonData::createSplitButton"), "splitButtonData");
			}
			CheckStringParameter(splitButtonData.Name, "splitButtonData.Name");
			CheckStringParameter(splitButtonData.Text, "splitButtonData.Text");
			RibbonSplitButton ribbonSplitButton = new RibbonSplitButton();
			// Split mode is not turned off here as in createPulldownButton; the SplitButton
			// constructor turns it on.
			SplitButton splitButton = new SplitButton(ribbonSplitButton, parentId);
			splitButton.Name = splitButtonData.Name;
			splitButton.ItemText = splitButtonData.Text;
			if (null != splitButtonData.Image)
			{
				splitButton.Image = splitButtonData.Image;
			}
			if (null != splitButtonData.LargeImage)
			{
				splitButton.LargeImage = splitButtonData.LargeImage;
			}
			// Only the plain tooltip string is copied; a null tooltip leaves the wrapper's value
			// as it was.
			if (splitButtonData.ToolTip != null)
			{
				splitButton.ToolTip = splitButtonData.ToolTip;
			}
			// For example standardSize true gives Horizontal with Standard size; false gives
			// Vertical with Large.
			if (standardSize)
			{
				ribbonSplitButton.Orientation = Orientation.Horizontal;
				ribbonSplitButton.Size = RibbonItemSize.Standard;
			}
			else
			{
				ribbonSplitButton.Orientation = Orientation.Vertical;
				ribbonSplitButton.Size = RibbonItemSize.Large;
			}
			ribbonSplitButton.ShowText = true;
			ribbonSplitButton.ShowImage = true;
			return splitButton;
		}

		public SplitButtonData(string name, string text)
			: base(name, text)
		{
		}
	}
}
