/*
 * Tests for the options dialog, tray minimizing and the simple log, each driving Form1 through the
 * Ui helpers and then checking what was written to the ini file. Each dialog handler is registered
 * with Answer before the menu click that opens the dialog, and it sets controls and clicks OK
 * (button1) or Cancel (button2). Ini values are checked after Run returns, once closing the form
 * has saved them. A test that writes no ini checks the defaults.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace HostSonar.Tests
{
	public class OptionTests : Ui
	{
		[Fact]
		public void OptionsOpenWithTheCurrentValuesOkSavesThemAndCancelChangesNothing()
		{
			Run(() => {
				Form1 f = Start();
				decimal lines = 0;
				// The handler reads the opened value before changing anything, so lines holds the
				// value the dialog showed on opening.
				Answer("OptionSetting", d => {
					lines = Get<NumericUpDown>(d, "numericUpDown1").Value;
					Get<CheckBox>(d, "checkBox1").Checked = false;
					Get<CheckBox>(d, "checkBox5").Checked = true;
					Get<NumericUpDown>(d, "numericUpDown2").Value = 7;
					Get<TextBox>(d, "textBox1").Text = "/tmp/ログ";
					Get<Button>(d, "button1").PerformClick();
				});
				Click(f, "オプションOToolStripMenuItem");
				// No ini was written, so 20 is the default line count the dialog shows.
				Assert.Equal(20, lines);
				f.Close();
			});
			Assert.Equal("0", IniData("HOSTSONAR", "TASKTRAY"));
			Assert.Equal("1", IniData("HOSTSONAR", "LOGSYSERRCHECK"));
			Assert.Equal("7", IniData("HOSTSONAR", "LOGSIZE"));
			Run(() => {
				Form1 f = Start();
				string folder = null;
				// A second start reads the ini saved above, so the folder field must show the path
				// that was entered with OK.
				Answer("OptionSetting", d => {
					folder = Get<TextBox>(d, "textBox1").Text;
					Get<TextBox>(d, "textBox1").Text = "/elsewhere";
					Get<Button>(d, "button2").PerformClick();
				});
				Click(f, "オプションOToolStripMenuItem");
				Assert.Equal("/tmp/ログ", folder);
				f.Close();
			});
			// Cancel (button2) discarded "/elsewhere", so the path saved by OK is still in the
			// ini.
			Assert.Equal("/tmp/ログ", IniData("HOSTSONAR", "LOGPATH"));
		}

		[Fact]
		public void MinimizingGoesToTheTrayAndItsMenuRestoresOrExits()
		{
			WriteIni("[HOSTSONAR]", "TASKTRAY=1", "RECWPOS=1");
			Run(() => {
				Form1 f = Start();
				ToolStripMenuItem restore = Get<ToolStripMenuItem>(f, "hostToolStripMenuItem");
				ContextMenuStrip menu = Get<ContextMenuStrip>(f, "contextMenuStrip2");
				// Xvfb has no window manager to minimize a shown window: the window is made but not
				// shown, so that it keeps the minimized state, and its Resize is raised as the window
				// manager would.
				IntPtr window = f.Handle;
				// The position is set while the window is Normal; the RECWPOS_W check at the end
				// expects this Left value of 150 to be saved.
				f.Left = 150;
				f.Top = 120;
				f.WindowState = FormWindowState.Minimized;
				Call(f, "OnResize", EventArgs.Empty);
				Assert.False(f.ShowInTaskbar);
				Assert.True(Get<NotifyIcon>(f, "notifyIcon1").Visible);
				// Raising OnOpening runs the menu's opening logic, which decides whether the
				// restore item is available.
				Call(menu, "OnOpening", new System.ComponentModel.CancelEventArgs());
				Assert.True(restore.Available);
				restore.PerformClick();
				Assert.Equal(FormWindowState.Normal, f.WindowState);
				Assert.True(f.ShowInTaskbar);
				Call(menu, "OnOpening", new System.ComponentModel.CancelEventArgs());
				// Once the window is Normal again, the restore item is hidden.
				Assert.False(restore.Available);
				f.WindowState = FormWindowState.Minimized;
				Call(f, "OnResize", EventArgs.Empty);
				// As after a real minimize, the window is not in Application.OpenForms (here because it
				// was never shown), so only closing it saves the settings.
				Assert.DoesNotContain(f, Application.OpenForms.Cast<Form>());
				Click(f, "終了XToolStripMenuItem1");
				WaitFor(() => f.IsDisposed);
			});
			Assert.Equal("150", IniData("HOSTSONAR", "RECWPOS_W"));
		}

		[Fact]
		public void SimpleLogKeepsAtMostTheSetNumberOfLines()
		{
			WriteIni("[HOSTSONAR]", "SIMLOGMAXNUM=3");
			Run(() => {
				Form1 f = Start();
				ListView log = Get<ListView>(f, "lstvLog");
				for (int i = 1; i <= 5; i++)
					Call(f, "SimpleLogUpdate", "line" + i);
				// New lines go on top, and with SIMLOGMAXNUM=3 the first two of five are dropped:
				// line5, line4, line3.
				Assert.Equal(new[] { "line5", "line4", "line3" }, new[] { log.Items[0].Text, log.Items[1].Text, log.Items[2].Text });
				Assert.Equal(3, log.Items.Count);
				Answer("OptionSetting", d => {
					Get<NumericUpDown>(d, "numericUpDown1").Value = 2;
					Get<Button>(d, "button1").PerformClick();
				});
				Click(f, "オプションOToolStripMenuItem");
				// Lowering the limit to 2 trims the list at once, leaving only line5 and line4.
				Assert.Equal("line5", log.Items[0].Text);
				Assert.Equal(2, log.Items.Count);
				f.Close();
			});
		}
	}
}
