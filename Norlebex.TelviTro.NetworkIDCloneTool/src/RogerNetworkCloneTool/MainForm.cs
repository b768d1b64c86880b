using System;
using System.Drawing;
using System.Windows.Forms;
using Norlebex.TelviTro.NetworkIDCloneTool;
using Norlebex.TelviTro.RogerNetworkCloneTool.Properties;

namespace Norlebex.TelviTro.RogerNetworkCloneTool {
	/// <summary>
	/// The tool's window: one button reads the network ID of the plugged device, the other writes
	/// it into the next one; both jobs log into the panel below.
	/// </summary>
	public class MainForm : Form {
		private RichTextBox logPanel;
		private readonly Button readButton;
		private readonly Button writeButton;

		public MainForm() {
			Text = Resources.MainFormTitle;
			ClientSize = new Size(640, 400);

			logPanel = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true };
			readButton = new Button { Text = Resources.ReadButtonText, AutoSize = true };
			writeButton = new Button { Text = Resources.WriteButtonText, AutoSize = true };
			readButton.Click += (sender, e) => RunJob(() => Program.readDeviceOnUSB(ref logPanel));
			writeButton.Click += (sender, e) => RunJob(() => Program.writeDeviceOnUSB(ref logPanel));

			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
			buttons.Controls.Add(readButton);
			buttons.Controls.Add(writeButton);
			Controls.Add(logPanel);
			Controls.Add(buttons);
		}

		/// <summary>
		/// The jobs run on the UI thread and pump messages themselves, so the buttons are disabled
		/// meanwhile.
		/// </summary>
		private void RunJob(Action job) {
			readButton.Enabled = writeButton.Enabled = false;
			try {
				job();
			}
			finally {
				readButton.Enabled = writeButton.Enabled = true;
			}
		}

		/// <summary>
		/// A second start broadcasts WM_SHOWME; this window then comes forward. The message exists
		/// only where user32 does, so it is not looked at elsewhere.
		/// </summary>
		protected override void WndProc(ref Message m) {
			if(Environment.OSVersion.Platform == PlatformID.Win32NT && m.Msg == NativeMethods.WM_SHOWME) {
				if(WindowState == FormWindowState.Minimized) {
					WindowState = FormWindowState.Normal;
				}
				bool topMost = TopMost;
				TopMost = true;
				TopMost = topMost;
				Activate();
			}
			base.WndProc(ref m);
		}
	}
}
