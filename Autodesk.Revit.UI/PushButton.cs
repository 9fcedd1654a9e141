/*
 * Wraps a ribbon button as a push button that runs an external command, with write-only assembly,
 * class and availability names passed to setter helpers. It tracks whether it sits inside a
 * pulldown, which changes how text updates are applied, and registers a journal playback handler
 * when constructed.
 */
using Autodesk.Revit.Exceptions;
using Autodesk.Windows;
using UIFramework;
using UIFrameworkServices;

namespace Autodesk.Revit.UI
{
	public partial class PushButton : RibbonButton
	{
		/// <summary>
		/// False on construction; PulldownButton.AddPushButton sets it after creating the button.
		/// </summary>
		private bool m_isInPulldown;

		public string AssemblyName
		{
			set
			{
				setAssemblyName(value);
			}
		}

		public string ClassName
		{
			set
			{
				setClassName(value);
			}
		}

		public string AvailabilityClassName
		{
			set
			{
				setAvailabilityClassName(value);
			}
		}

		internal bool isInPulldown
		{
			get
			{
				return m_isInPulldown;
			}
			set
			{
				m_isInPulldown = value;
			}
		}

		internal Autodesk.Windows.RibbonButton getRibbonButton()
		{
			return getRibbonItem() as Autodesk.Windows.RibbonButton;
		}

		protected override void setItemText(string text)
		{
			base.setItemText(text);
			// Inside a pulldown the underlying item's Name is also set to the text, besides the
			// base text update.
			if (isInPulldown)
			{
				getRibbonItem().Name = text;
			}
		}

		internal PushButton(Autodesk.Windows.RibbonButton item, string parentId)
			: base(item, parentId)
		{
			m_isInPulldown = false;
			m_ItemType = RibbonItemType.PushButton;
			// Each constructed push button registers its playback handler under the
			// external-command journal string.
			JournalRibbonEvent.EventPlayBackHandler eventPlayBackEntry = onCustomRibbonButtonPlayBack;
			JournalRibbonEvent.registerPlayBackHandler(ExternalCommandHelper.ExecuteExternalCommandJournalString, eventPlayBackEntry);
		}
	}
}
