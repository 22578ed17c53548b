// STAND-IN for the Windows API Code Pack, which no registry here serves. The Windows shell's taskbar
// and task dialogs are not on this host: IsPlatformSupported is false, so callers take their
// message-box paths, and the members they guard refuse to run.
using System;
using System.Collections.Generic;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
	public enum TaskbarProgressBarState
	{
		NoProgress,
		Indeterminate,
		Normal,
		Error,
		Paused
	}

	public class TaskbarManager
	{
		public static bool IsPlatformSupported
		{
			get { return false; }
		}

		public static TaskbarManager Instance
		{
			get { throw new PlatformNotSupportedException("The Windows taskbar is not on this host."); }
		}

		public void SetProgressState(TaskbarProgressBarState state)
		{
			throw new PlatformNotSupportedException();
		}

		public void SetProgressValue(int currentValue, int maximumValue)
		{
			throw new PlatformNotSupportedException();
		}
	}
}

namespace Microsoft.WindowsAPICodePack.Dialogs
{
	public enum TaskDialogStandardIcon
	{
		None,
		Warning,
		Error,
		Information,
		Shield
	}

	public class TaskDialogButton
	{
		public TaskDialogButton(string name, string text)
		{
			Name = name;
			Text = text;
		}

		public string Name { get; set; }
		public string Text { get; set; }

		public event EventHandler Click;
	}

	public class TaskDialog
	{
		public static bool IsPlatformSupported
		{
			get { return false; }
		}

		public TaskDialog()
		{
			Controls = new List<TaskDialogButton>();
		}

		public List<TaskDialogButton> Controls { get; private set; }
		public string Caption { get; set; }
		public string InstructionText { get; set; }
		public string Text { get; set; }
		public TaskDialogStandardIcon Icon { get; set; }
		public bool Cancelable { get; set; }
		public bool DetailsExpanded { get; set; }
		public string DetailsCollapsedLabel { get; set; }
		public string DetailsExpandedLabel { get; set; }
		public string DetailsExpandedText { get; set; }

		public void Show()
		{
			throw new PlatformNotSupportedException("Task dialogs are not on this host.");
		}

		public void Close()
		{
			throw new PlatformNotSupportedException("Task dialogs are not on this host.");
		}
	}
}
