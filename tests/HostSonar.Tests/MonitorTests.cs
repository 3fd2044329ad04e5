/*
 * Exercises Form1's monitoring by calling its timer handler directly. The first tick logs the
 * start, a ping is sent when the host's interval comes round, and a later tick turns the ping
 * result into a log line and an icon. Also covers stopping and resuming, the log queue between the
 * ping thread and the timer, and log file creation and rollover.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace HostSonar.Tests
{
	public unsafe class MonitorTests : Ui
	{
		/// <summary>
		/// Returns the log texts from the top down; index 0 is the newest line.
		/// </summary>
		static string[] Log(Form1 f)
		{
			ListView log = Get<ListView>(f, "lstvLog");
			string[] lines = new string[log.Items.Count];
			for (int i = 0; i < lines.Length; i++)
				lines[i] = log.Items[i].Text;
			return lines;
		}

		static void Tick(Form1 f)
		{
			Call(f, "MyTimer_Tick", null, EventArgs.Empty);
		}

		[Fact]
		public void AnsweringHostIsPingedAtItsIntervalTurnsNormalAndLogs()
		{
			// With an interval of 2, ticks one and two only log the start. Setting nIconNow to 5
			// first means image 3 later proves the icon was recomputed.
			WriteIni("[127.0.0.1]", "PING_DISTANCE=2", "ICON_INDEX=1");
			Run(() => {
				Form1 f = Start();
				MyHostClass mh = Host(f);
				mh.host->nIconNow = 5;
				Tick(f);
				Tick(f);
				Assert.EndsWith("127.0.0.1の監視を始めます", Assert.Single(Log(f)));
				Assert.Equal(0, mh.host->nSwitchPing);
				Tick(f);
				// The ping runs on another thread, so the test waits until it has stored a result;
				// the next tick turns that result into the log line and the icon.
				WaitFor(() => mh.host->nSwitchPing != 0);
				Tick(f);
				Assert.Equal(1, mh.host->nSwitchPing);
				Assert.EndsWith("127.0.0.1接続しました", Log(f)[0]);
				Assert.Equal(3, Get<ListView>(f, "listView1").Items[0].ImageIndex);
				f.Close();
			});
		}

		[Fact]
		public void HostThatCannotBePingedTurnsDownAndAChangeLogsItsOwnLine()
		{
			// The name cannot be resolved, so the ping gets no reply, which gives the
			// not-connected line and image 2.
			WriteIni("[nohost.invalid]", "PING_DISTANCE=100");
			Run(() => {
				Form1 f = Start();
				MyHostClass mh = Host(f);
				Click(f, "リストの更新UToolStripMenuItem");
				WaitFor(() => mh.host->nSwitchPing != 0);
				Tick(f);
				Assert.EndsWith("nohost.invalid接続できませんでした", Log(f)[0]);
				Assert.Equal(2, Get<ListView>(f, "listView1").Items[0].ImageIndex);

				// Pointing the same host at loopback makes the next refresh succeed; the change
				// from down to up logs a line of its own, making three lines in all.
				mh.host->sHostAddress = MyIO.ReplaceString(mh.host->sHostAddress, "127.0.0.1");
				Click(f, "リストの更新UToolStripMenuItem");
				WaitFor(() => mh.host->nSwitchPing == 1);
				Tick(f);
				Assert.EndsWith("127.0.0.1非接続から接続に変わりました", Log(f)[0]);
				Assert.Equal(3, Log(f).Length);
				f.Close();
			});
		}

		[Fact]
		public void F6StopsMonitoringAndTheTrayMenuResumesIt()
		{
			WriteIni("[127.0.0.1]", "PING_DISTANCE=100");
			Run(() => {
				Form1 f = Start();
				MyHostClass mh = Host(f);
				NotifyIcon tray = Get<NotifyIcon>(f, "notifyIcon1");
				// The stopped icon is taken from notifyIcon2, and the tray icon is swapped between
				// the two icons.
				System.Drawing.Icon running = tray.Icon, stopped = Get<NotifyIcon>(f, "notifyIcon2").Icon;
				Click(f, "監視の停止ToolStripMenuItem1");
				Assert.Equal("HostSonar(停止中)", f.Text);
				Assert.Same(stopped, tray.Icon);
				Assert.Equal("監視の再開", Get<ToolStripMenuItem>(f, "監視の停止ToolStripMenuItem").Text);
				// While monitoring is stopped, a tick neither logs nor counts.
				Tick(f);
				Assert.Empty(Log(f));
				Assert.Equal(0, mh.host->nMonitorCount);

				// The same menu item now reads resume, and clicking it restores the title, the
				// icon and the counting.
				Click(f, "監視の停止ToolStripMenuItem");
				Assert.Equal("HostSonar", f.Text);
				Assert.Same(running, tray.Icon);
				Tick(f);
				Assert.Single(Log(f));
				Assert.Equal(1, mh.host->nMonitorCount);
				f.Close();
			});
		}

		[Fact]
		public void F5ResumesAStoppedMonitorAndChecksAtOnce()
		{
			WriteIni("[127.0.0.1]", "PING_DISTANCE=100");
			Run(() => {
				Form1 f = Start();
				MyHostClass mh = Host(f);
				Click(f, "監視の停止ToolStripMenuItem1");
				// Refresh restarts a stopped monitor and pings at once without the tick count, so
				// nMonitorCount stays 0.
				Click(f, "リストの更新UToolStripMenuItem");
				Assert.Equal("HostSonar", f.Text);
				WaitFor(() => mh.host->nSwitchPing == 1);
				Assert.Equal(0, mh.host->nMonitorCount);
				f.Close();
			});
		}

		[Fact]
		public void LogLinesFromThePingThreadAreNeitherLostNorRepeatedWhileTheTimerTakesThem()
		{
			// One thread pushes 20000 lines while this thread pops until LogPop returns empty.
			// running is read before each drain, so lines added after the last check are still
			// taken by one more pass.
			MyHostClass mh = new MyHostClass();
			List<string> taken = new List<string>();
			Thread pinger = new Thread(() => {
				for (int i = 0; i < 20000; i++)
					Call(mh, "LogUpdate", "line" + i);
			});
			pinger.Start();
			bool running;
			do {
				running = pinger.IsAlive;
				for (string line = mh.LogPop(); line != string.Empty; line = mh.LogPop())
					taken.Add(line);
			} while (running);
			// The count and the distinct count together show that no line was lost or doubled.
			Assert.Equal(20000, taken.Count);
			Assert.Equal(20000, taken.Distinct().Count());
		}

		[Fact]
		public void LogFileFolderIsOfferedAndTheFileMovesOnPastItsSize()
		{
			string dir = Path.Combine(TempDir(), "log");
			// LOGSIZE=1 means 1 KB. The missing folder is offered for creation, the offer is
			// answered Yes, and the first line goes to log.0.
			WriteIni("[HOSTSONAR]", "LOGCHECK=1", "LOGSIZE=1", "LOGPATH=" + dir);
			Run(() => {
				Form1 f = Start();
				BoxAnswers.Enqueue(DialogResult.Yes);
				Call(f, "LogUpdate", "first");
				Assert.Equal(new[] { "フォルダが存在しません。作成しますか？" }, Boxes.ToArray());
				Assert.Equal("first", File.ReadAllText(Path.Combine(dir, "log.0")));
				// Twenty 60-character lines make 1200 bytes, which is more than 1024, so writing
				// moves on to log.1 while log.0 stays within the limit.
				for (int i = 0; i < 20; i++)
					Call(f, "LogUpdate", new string('x', 60));
				Assert.True(new FileInfo(Path.Combine(dir, "log.0")).Length <= 1024);
				Assert.Contains(new string('x', 60), File.ReadAllText(Path.Combine(dir, "log.1")));
				f.Close();
			});
			Directory.Delete(Path.GetDirectoryName(dir), true);
		}
	}
}
