/*
 * Builds a PulldownButton from its data: validates name and text, creates a split-button control
 * with splitting and current-item sync turned off, then copies name, text, images, tooltip parts
 * and contextual help before setting size. standardSize true gives a standard horizontal item,
 * false a large vertical one.
 */
using System.Windows.Controls;
using System.Windows.Media;
using Autodesk.Revit.Exceptions;
using Autodesk.Windows;

namespace Autodesk.Revit.UI
{
	public class PulldownButtonData : ButtonData
	{
		internal static PulldownButton createPulldownButton(PulldownButtonData pulldownButtonData, bool standardSize, string parentId)
		{
			if (null == pulldownButtonData)
			{
				throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonPulldownButton.cpp", 90, "Autodesk::Revit::UI::PulldownButtonData::createPulldownButton"), "pulldownButtonData");
			}
			CheckStringParameter(pulldownButtonData.Name, "pulldownButtonData.Name");
			CheckStringParameter(pulldownButtonData.Text, "pulldownButtonData.Text");
			RibbonSplitButton ribbonSplitButton = new RibbonSplitButton();
			PulldownButton pulldownButton = new PulldownButton(ribbonSplitButton, parentId);
			// Split mode off is what makes the control a plain pulldown; AddPushButton checks
			// IsSplit to decide whether to set a current item.
			ribbonSplitButton.IsSplit = false;
			ribbonSplitButton.IsSynchronizedWithCurrentItem = false;
			pulldownButton.Name = pulldownButtonData.Name;
			pulldownButton.ItemText = pulldownButtonData.Text;
			// Null images are skipped, leaving the wrapper's existing images in place.
			if (null != pulldownButtonData.Image)
			{
				pulldownButton.Image = pulldownButtonData.Image;
			}
			if (null != pulldownButtonData.LargeImage)
			{
				pulldownButton.LargeImage = pulldownButtonData.LargeImage;
			}
			ImageSource toolTipImage = pulldownButtonData.ToolTipImage;
			string longDescription = pulldownButtonData.LongDescription;
			string toolTip = pulldownButtonData.ToolTip;
			// Tooltip, long description and tooltip image are passed together even when some are
			// null.
			pulldownButton.setupTooltip(toolTip, longDescription, toolTipImage);
			ContextualHelp contextualHelp = pulldownButtonData.GetContextualHelp();
			// Contextual help is applied only when the data carries one.
			if (contextualHelp != null)
			{
				pulldownButton.SetContextualHelp(contextualHelp);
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
			return pulldownButton;
		}

		public PulldownButtonData(string name, string text)
			: base(name, text)
		{
		}
	}
}
