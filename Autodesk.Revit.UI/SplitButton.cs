/*
 * Extends the pulldown into a split button whose current item can be read and set. Its constructor
 * turns on split mode and sync on the control and subscribes to the control's CurrentChanged
 * event. When the wrapper's IsSynchronizedWithCurrentItem flag is false, the current item is
 * pinned to the first item from GetItems both when the flag is cleared and after each change, and
 * setting CurrentButton is refused.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.Exceptions;
using Autodesk.Windows;

namespace Autodesk.Revit.UI
{
	public class SplitButton : PulldownButton
	{
		/// <summary>
		/// A wrapper-level flag; changing it does not touch the control's own
		/// IsSynchronizedWithCurrentItem, which the constructor sets to true.
		/// </summary>
		private bool m_isSynchronizedWithCurrentItem = true;

		public bool IsSynchronizedWithCurrentItem
		{
			get
			{
				return m_isSynchronizedWithCurrentItem;
			}
			set
			{
				// Clearing the flag with items present resets the current item to the first one at
				// once; with no items nothing changes.
				if (!value && GetItems().Count > 0)
				{
					getPulldownButton().Current = GetItems()[0].getRibbonItem();
				}
				m_isSynchronizedWithCurrentItem = value;
			}
		}

		public PushButton CurrentButton
		{
			get
			{
				if (null != getPulldownButton().Current)
				{
					string nameFromId = RibbonItem.getNameFromId(getPulldownButton().Current.Id);
					// The dictionary indexer throws KeyNotFoundException if the current item was
					// not added through AddPushButton.
					return m_ItemsNameDictionary[nameFromId];
				}
				return null;
			}
			set
			{
				if (null == value)
				{
					throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonSplitButton.cpp", 57, "Autodesk::Revit::UI::SplitButton::CurrentButton::set"), "value");
				}
				// Checked after the null test and before membership, so an unsynchronized button
				// rejects any value.
				if (!IsSynchronizedWithCurrentItem)
				{
					throw new Autodesk.Revit.Exceptions.InvalidOperationException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonSplitButton.cpp", 62, "Autodesk::Revit::UI::SplitButton::CurrentButton::set"), "Cannot set CurrentButton when IsSynchronizedWithCurrentItem is false.");
				}
				// Name and identity must both match, so a button from another pulldown with the
				// same name is rejected.
				if (m_ItemsNameDictionary.ContainsKey(value.Name) && m_ItemsNameDictionary[value.Name].getRibbonItem().Equals(value.getRibbonItem()))
				{
					getPulldownButton().Current = value.getRibbonItem();
				}
				else
				{
					throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonSplitButton.cpp", 67, "Autodesk::Revit::UI::SplitButton::CurrentButton::set"), "The button is not in the pulldown list.", "value");
				}
			}
		}

		private void onCurrentChanged(object sender, RibbonPropertyChangedEventArgs e)
		{
			// Undoes any change of current item while unsynchronized by restoring the first item.
			if (!m_isSynchronizedWithCurrentItem && GetItems().Count > 0)
			{
				getPulldownButton().Current = GetItems()[0].getRibbonItem();
			}
		}

		internal SplitButton(RibbonSplitButton item, string parentId)
			: base(item, parentId)
		{
			// Split mode on makes AddPushButton select the first added button as current.
			getPulldownButton().IsSplit = true;
			getPulldownButton().IsSynchronizedWithCurrentItem = true;
			getPulldownButton().CurrentChanged += onCurrentChanged;
			m_ItemType = RibbonItemType.SplitButton;
		}
	}
}
