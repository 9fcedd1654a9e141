/*
 * Base for buttons that reads and writes their images straight on the underlying ribbon item and
 * reports whether the ribbon's global command handler allows the item to run now.
 */
using System.Windows.Media;
using Autodesk.Windows;
using UIFramework;

namespace Autodesk.Revit.UI
{
	public class RibbonButton : RibbonItem
	{
		public ImageSource LargeImage
		{
			get
			{
				return getRibbonItem().LargeImage;
			}
			set
			{
				getRibbonItem().LargeImage = value;
			}
		}

		public ImageSource Image
		{
			get
			{
				return getRibbonItem().Image;
			}
			set
			{
				getRibbonItem().Image = value;
			}
		}

		public bool IsEnabledByContext
		{
			get
			{
				// Returns false instead of throwing when the item is not a command item or no
				// global command exists; otherwise the handler's CanExecute decides.
				if (!(getRibbonItem() is RibbonCommandItem))
				{
					return false;
				}
				if (null == RibbonGlobalHandler.Command)
				{
					return false;
				}
				return RibbonGlobalHandler.Command.CanExecute(getRibbonItem() as RibbonCommandItem);
			}
		}

		protected RibbonButton(Autodesk.Windows.RibbonButton item, string parentId)
			: base(item, parentId)
		{
		}
	}
}
