/*
 * Tests for starting and closing Form1: the panes shown at start, the version dialog, closing with
 * Esc, and saving the window placement that the next start applies. The form is shown where a
 * check depends on visibility or on placement. Settings are checked through the ini once the form
 * has closed and been disposed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace HostSonar.Tests
{
	public class StartTests : Ui
	{
		[Fact]
		public void StartsWithoutIniShowingItsPanesAndMonitoring()
		{
			Run(() => {
				Form1 f = Start();
				// Showing the form lets the Visible check on listView1 reflect the pane being on
				// screen.
				f.Show();
				Assert.Equal("ホスト一覧", Get<Label>(f, "label3").Text);
				Assert.Equal("簡易ログ", Get<Label>(f, "label1").Text);
				Assert.Equal("プロパティ", Get<Label>(f, "label2").Text);
				Assert.True(Get<ListView>(f, "listView1").Visible);
				Assert.Empty(Get<ListView>(f, "listView1").Items);
				Assert.True(Get<bool>(f, "HostSonarCheckFlg"));
				f.Close();
			});
		}

		[Fact]
		public void VersionDialogShowsNameAndVersionAndOkClosesIt()
		{
			Run(() => {
				Form1 f = Start();
				string text = null;
				Answer("MyVersion1", d => {
					text = Get<Label>(d, "label1").Text;
					Get<Button>(d, "button1").PerformClick();
				});
				Click(f, "バージョン情報AToolStripMenuItem");
				Assert.Contains("HostSonar", text);
				Assert.EndsWith("Version 1.0.0", text);
				// The main form was never shown and the version dialog has closed, so no form
				// stays open.
				Assert.Empty(Application.OpenForms);
			});
		}

		[Fact]
		public void EscClosesTheProgramAndSavesSettings()
		{
			Run(() => {
				Form1 f = Start();
				f.Show();
				Call(f, "OnKeyDown", new KeyEventArgs(Keys.Escape));
				// Esc closes the form without a menu; the wait lets the close, and the save that
				// comes with it, finish before the ini is read.
				WaitFor(() => f.IsDisposed);
				Assert.Equal("20", IniData("HOSTSONAR", "SIMLOGMAXNUM"));
			});
		}

		[Fact]
		public void ExitSavesPositionAndSizeAndNextStartAppliesThem()
		{
			// RECWPOS and RECWSIZE turn on saving of position and size.
			WriteIni("[HOSTSONAR]", "RECWPOS=1", "RECWSIZE=1");
			Run(() => {
				Form1 f = Start();
				f.Show();
				f.Location = new Point(40, 30);
				f.Size = new Size(500, 400);
				Click(f, "終了XToolStripMenuItem");
				WaitFor(() => f.IsDisposed);
			});
			Assert.Equal("40", IniData("HOSTSONAR", "RECWPOS_W"));
			// The second run starts from the ini the first one saved and must restore both
			// location and size.
			Run(() => {
				Form1 f = Start();
				f.Show();
				Assert.Equal(new Point(40, 30), f.Location);
				Assert.Equal(new Size(500, 400), f.Size);
				f.Close();
			});
		}
	}
}
