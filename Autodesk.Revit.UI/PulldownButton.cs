/*
 * Wraps a ribbon split-button control as a pulldown list of push buttons. Each added push button
 * is created at standard size under this item's id, marked as in a pulldown, appended to the
 * control's items and recorded by name. Separators go to the control only, so GetItems returns the
 * buttons without them. When the control is in split mode, the first button added becomes its
 * current item.
 */
using System.Collections.Generic;
using Autodesk.Revit.Exceptions;
using Autodesk.Windows;

namespace Autodesk.Revit.UI
{
	public class PulldownButton : RibbonButton
	{
		/// <summary>
		/// SplitButton reads this map to turn the control's current item back into its PushButton.
		/// </summary>
		internal Dictionary<string, PushButton> m_ItemsNameDictionary = new Dictionary<string, PushButton>();

		public IList<PushButton> GetItems()
		{
			List<PushButton> list = new List<PushButton>();
			foreach (PushButton value in m_ItemsNameDictionary.Values)
			{
				list.Add(value);
			}
			return list;
		}

		public PushButton AddPushButton(PushButtonData buttonData)
		{
			if (buttonData == null)
			{
				throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonPulldownButton.cpp", 30, "Autodesk::Revit::UI::PulldownButton::AddPushButton"), "buttonData");
			}
			// Runs before creation, so a duplicate name throws before the control or map change.
			verifyNameExclusive(buttonData.Name);
			PushButton pushButton = PushButtonData.createPushButton(buttonData, standardSize: true, getId());
			// Set before the button is added so its later text changes also rename the underlying
			// item.
			pushButton.isInPulldown = true;
			getPulldownButton().Items.Add(pushButton.getRibbonButton());
			m_ItemsNameDictionary.Add(buttonData.Name, pushButton);
			// createPulldownButton sets IsSplit to false, so only split buttons get an initial
			// current item here.
			if (getPulldownButton().IsSplit && m_ItemsNameDictionary.Count == 1)
			{
				getPulldownButton().Current = pushButton.getRibbonButton();
			}
			return pushButton;
		}

		public void AddSeparator()
		{
			// Separators are not recorded in the map and cannot be looked up by name.
			RibbonSeparator ribbonSeparator = new RibbonSeparator();
			ribbonSeparator.SeparatorStyle = RibbonSeparatorStyle.Line;
			getPulldownButton().Items.Add(ribbonSeparator);
		}

		internal RibbonSplitButton getPulldownButton()
		{
			// The as cast yields null if the wrapped item is not a RibbonSplitButton.
			return getRibbonItem() as RibbonSplitButton;
		}

		internal void verifyNameExclusive(string newItemName)
		{
			if (m_ItemsNameDictionary.ContainsKey(newItemName))
			{
				throw new ArgumentException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonPulldownButton.cpp", 73, "Autodesk::Revit::UI::PulldownButton::verifyNameExclusive"), "The name already exists in pulldown:" + newItemName, "newItemName");
			}
		}

		internal PulldownButton(RibbonSplitButton item, string parentId)
			: base(item, parentId)
		{
			m_ItemType = RibbonItemType.PulldownButton;
		}
	}
}
