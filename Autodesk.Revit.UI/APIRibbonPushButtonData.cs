/*
 * Holds the settings buttons are created from: ButtonData keeps the label text and small and large
 * images, and PushButtonData adds the assembly, class and availability class names of the command.
 * Text is validated on every set, including from the constructor. createPushButton re-checks the
 * assembly and class names before handing on to createButton.
 */
using System;
using System.Windows.Media;
using Autodesk.Revit.Exceptions;
using Autodesk.Windows;

namespace Autodesk.Revit.UI
{
	public class ButtonData : RibbonItemData
	{
		private string m_text;

		private ImageSource m_image;

		private ImageSource m_largeImage;

		public string Text
		{
			get
			{
				return m_text;
			}
			set
			{
				CheckStringParameter(value, "Text");
				// Runs after the general string check; for example "50% Scale" throws
				// ArgumentException, reported against parameter "text".
				if (value.Contains("%"))
				{
					throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonPushButton.cpp", 219, "Autodesk::Revit::UI::ButtonData::Text::set"), "% is forbidden for RibbonItem.Text.", "text");
				}
				m_text = value;
			}
		}

		public ImageSource LargeImage
		{
			get
			{
				return m_largeImage;
			}
			set
			{
				m_largeImage = value;
			}
		}

		public ImageSource Image
		{
			get
			{
				return m_image;
			}
			set
			{
				m_image = value;
			}
		}

		protected ButtonData(string name, string text)
			: base(name)
		{
			// Goes through the Text setter, so constructing with invalid text throws.
			Text = text;
		}
	}
	public partial class PushButtonData : ButtonData
	{
		private string m_className;

		private string m_assemblyName;

		private string m_availabilityClassName;

		public string ClassName
		{
			get
			{
				return m_className;
			}
			set
			{
				CheckStringParameter(value, "ClassName");
				m_className = value;
			}
		}

		public string AssemblyName
		{
			get
			{
				return m_assemblyName;
			}
			set
			{
				CheckStringParameter(value, "AssemblyName");
				m_assemblyName = value;
			}
		}

		public string AvailabilityClassName
		{
			get
			{
				return m_availabilityClassName;
			}
			set
			{
				// Unlike ClassName and AssemblyName, no check is made, so null or empty is
				// accepted.
				m_availabilityClassName = value;
			}
		}

		internal static PushButton createPushButton(PushButtonData pushButtonData, bool standardSize, string parentId)
		{
			if (pushButtonData == null)
			{
				throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId("E:\\Ship\\2022_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonPushButton.cpp", 296, "Autodesk::Revit::UI::PushButtonData::createPushButton"), "pushButtonData");
			}
			// Checked again here because the internal constructor and derived types skip the
			// constructor checks, so these values may still be unset.
			CheckStringParameter(pushButtonData.AssemblyName, "pushButtonData.AssemblyName");
			CheckStringParameter(pushButtonData.ClassName, "pushButtonData.ClassName");
			return createButton(pushButtonData, standardSize, parentId);
		}

		public PushButtonData(string name, string text, string assemblyName, string className)
			: base(name, text)
		{
			m_className = className;
			m_assemblyName = assemblyName;
			// Exact type comparison: only a plain PushButtonData checks the names at construction,
			// while derived types may pass unset values that are checked later in
			// createPushButton.
			if (GetType().Equals(typeof(PushButtonData)))
			{
				CheckStringParameter(className, "className");
				CheckStringParameter(assemblyName, "assemblyName");
			}
		}

		/// <summary>
		/// Leaves the class and assembly names null.
		/// </summary>
		internal PushButtonData(string name, string text)
			: base(name, text)
		{
		}
	}
}
