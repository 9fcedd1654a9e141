/*
 * Wraps a ribbon radio-button group so add-ins can add toggle buttons by name and read or change
 * the selected one. Each added button is created under this group's id, appended to the underlying
 * control's items and recorded in a name-keyed map. The Current getter turns the control's current
 * item id back into a name and looks it up in that map. The first button added becomes current
 * automatically.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Autodesk.Revit.Exceptions;
using Autodesk.Windows;

namespace Autodesk.Revit.UI
{
	public class RadioButtonGroup : RibbonItem
	{
		/// <summary>
		/// The Current getter looks up this map by the name taken from the control item's id, so
		/// each key must be the name the button was added under.
		/// </summary>
		private Dictionary<string, ToggleButton> m_ItemsNameDictionary = new Dictionary<string, ToggleButton>();

		public ToggleButton Current
		{
			get
			{
				if (null != getRadioButtonGroup().Current)
				{
					string nameFromId = RibbonItem.getNameFromId(getRadioButtonGroup().Current.Id);
					// The dictionary indexer throws KeyNotFoundException if the control's current
					// item was not added through AddItem.
					return m_ItemsNameDictionary[nameFromId];
				}
				return null;
			}
			set
			{
				if (null == value)
				{
					throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonRadioButtonGroup.cpp", 46, "Autodesk::Revit::UI::RadioButtonGroup::Current::set"), "value");
				}
				// Checks both name and identity: a different button that only shares a member's
				// name is rejected because its ribbon item does not equal the stored one.
				if (m_ItemsNameDictionary.ContainsKey(value.Name) && m_ItemsNameDictionary[value.Name].getRibbonItem().Equals(value.getRibbonItem()))
				{
					getRadioButtonGroup().Current = value.getToggleButton();
				}
				else
				{
					throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonRadioButtonGroup.cpp", 51, "Autodesk::Revit::UI::RadioButtonGroup::Current::set"), "The button is not in the group.", "value");
				}
			}
		}

		internal RadioButtonGroup(RibbonRadioButtonGroup item, string parentId)
			: base(item, parentId)
		{
			this.m_ItemType = RibbonItemType.RadioButtonGroup;
			// Layout is fixed to large, vertical and labelled regardless of how the control
			// arrives.
			item.Size = RibbonItemSize.Large;
			item.Orientation = Orientation.Vertical;
			item.ShowText = true;
		}

		public ToggleButton AddItem(ToggleButtonData buttonData)
		{
			if (null == buttonData)
			{
				throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonRadioButtonGroup.cpp", 61, "Autodesk::Revit::UI::RadioButtonGroup::AddItem"), "buttonData");
			}
			// Runs before the button is created, so a duplicate name throws before anything
			// reaches the control or the map.
			verifyNameExclusive(buttonData.Name);
			ToggleButton toggleButton = ToggleButtonData.createToggleButton(buttonData, getId());
			getRadioButtonGroup().Items.Add(toggleButton.getToggleButton());
			m_ItemsNameDictionary.Add(buttonData.Name, toggleButton);
			// A count of 1 right after Add means this was the first button, so the group gets a
			// selection at once; later adds leave the current item unchanged.
			if (m_ItemsNameDictionary.Count == 1)
			{
				getRadioButtonGroup().Current = toggleButton.getToggleButton();
			}
			return toggleButton;
		}

		public IList<ToggleButton> AddItems(IList<ToggleButtonData> buttonData)
		{
			if (null == buttonData)
			{
				throw new ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonRadioButtonGroup.cpp", 82, "Autodesk::Revit::UI::RadioButtonGroup::AddItems"), "buttonData");
			}
			List<ToggleButton> list = new List<ToggleButton>();
			// Items are added one by one; if one fails on null or a duplicate name, the earlier
			// ones stay added and the exception propagates.
			foreach (ToggleButtonData data in buttonData)
			{
				list.Add(AddItem(data));
			}
			return list;
		}

		public IList<ToggleButton> GetItems()
		{
			// Returns a new list, so callers changing it do not change the group's map.
			List<ToggleButton> list = new List<ToggleButton>();
			foreach (ToggleButton value in m_ItemsNameDictionary.Values)
			{
				list.Add(value);
			}
			return list;
		}

		internal RibbonRadioButtonGroup getRadioButtonGroup()
		{
			// The as cast yields null if the wrapped item is not a RibbonRadioButtonGroup.
			return getRibbonItem() as RibbonRadioButtonGroup;
		}

		internal void verifyNameExclusive(string newItemName)
		{
			if (m_ItemsNameDictionary.ContainsKey(newItemName))
			{
				throw new ArgumentException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonRadioButtonGroup.cpp", 113, "Autodesk::Revit::UI::RadioButtonGroup::verifyNameExclusive"), "The name " + newItemName + " already exists in the group.", "newItemName");
			}
		}
	}
}
