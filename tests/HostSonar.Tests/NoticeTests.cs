/*
 * Tests what happens when a host's state changes or a mail is due: starting the related program,
 * message boxes, LAN messages, mail through a local SMTP server, and the message destination
 * dialog. Smtp is a class fixture, so one server serves every test in the class and each test
 * finds its own mail by subject. Recover forces a change from down to up, which sets off the
 * notifications.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace HostSonar.Tests
{
	// Debian's aiosmtpd on 127.0.0.1, keeping each mail in a Maildir.
	public sealed class Smtp : IDisposable
	{
		/// <summary>
		/// Chosen once per fixture; it is passed to the server's command line and to each host's
		/// SMTP_PORT.
		/// </summary>
		public readonly int Port = FreePort();
		readonly string dir = Path.Combine(Path.GetTempPath(), "hostsonar-mail-" + Guid.NewGuid().ToString("N"));
		readonly Process server;

		/// <summary>
		/// Binding to port 0 lets the system choose a free port; the listener is stopped at once,
		/// so the port is only reported and not held.
		/// </summary>
		public static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>
		/// Starts the server as a child process with the Mailbox handler storing mail under dir,
		/// and returns only once a TCP connection to the port succeeds.
		/// </summary>
		public Smtp()
		{
			server = Process.Start(new ProcessStartInfo("/usr/bin/python3",
				"-m aiosmtpd -n -l 127.0.0.1:" + Port + " -c aiosmtpd.handlers.Mailbox " + dir) { UseShellExecute = false });
			Ui.WaitFor(() => {
				try { new TcpClient("127.0.0.1", Port).Close(); return true; }
				catch (SocketException) { return false; }
			});
		}

		/// <summary>
		/// Reads every delivered file in the Maildir's new folder and keeps those with the exact
		/// subject header line; the folder does not exist before the first delivery, so the result
		/// is then empty.
		/// </summary>
		public string[] Mails(string subject)
		{
			string box = Path.Combine(dir, "new");
			if (!Directory.Exists(box))
				return new string[0];
			return Directory.GetFiles(box).Select(File.ReadAllText).Where(m => m.Contains("Subject: " + subject + "\n")).ToArray();
		}

		/// <summary>
		/// Kills the server and waits for it to exit before deleting the mail folder.
		/// </summary>
		public void Dispose()
		{
			server.Kill();
			server.WaitForExit();
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
		}
	}

	/// <summary>
	/// Each test gets the shared Smtp and its own temporary folder, which Dispose deletes after the
	/// base cleanup.
	/// </summary>
	public unsafe class NoticeTests : Ui, IClassFixture<Smtp>
	{
		readonly Smtp smtp;
		readonly string dir = TempDir();

		public NoticeTests(Smtp smtp)
		{
			this.smtp = smtp;
		}

		public override void Dispose()
		{
			base.Dispose();
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// Builds ini lines for one loopback host that sends mail through the fixture's server
		/// under the given subject, with any extra keys appended. Index 3 is the SMTP_PORT line,
		/// which one test replaces.
		/// </summary>
		string[] HostIni(string subject, params string[] keys)
		{
			return new[] { "[127.0.0.1]", "PING_DISTANCE=100", "SMTP_SERVER=127.0.0.1", "SMTP_PORT=" + smtp.Port,
				"SENDER=sonar@localhost", "DESTINATION_1=admin@localhost", "TITLE=" + subject }.Concat(keys).ToArray();
		}

		// Starts the program and has its host come back after being down, which runs ErrorNotice.
		static void Recover(Form1 f)
		{
			MyHostClass mh = Host(f);
			// The value 2 marks the host as down before the refresh, and the wait ends when the
			// ping has set it to 1.
			mh.host->nSwitchPing = 2;
			Click(f, "リストの更新UToolStripMenuItem");
			WaitFor(() => mh.host->nSwitchPing == 1);
		}

		[Fact]
		public void RelatedProgramIsStartedOnAChange()
		{
			string script = Path.Combine(dir, "related.sh"), mark = Path.Combine(dir, "mark");
			// The script only creates a file, so the file's appearance proves the related program
			// ran.
			File.WriteAllText(script, "#!/bin/sh\ntouch " + mark + "\n");
			Process.Start("chmod", "+x " + script).WaitForExit();
			WriteIni(HostIni("unused", "EN_APR=1", "ARPPATH=" + script));
			Run(() => {
				Form1 f = Start();
				Recover(f);
				WaitFor(() => File.Exists(mark));
				f.Close();
			});
		}

		[Fact]
		public void AChangeIsLoggedAndNotifiedOnceWhileItsMessageBoxWaits()
		{
			string script = Path.Combine(dir, "related.sh"), mark = Path.Combine(dir, "mark");
			File.WriteAllText(script, "#!/bin/sh\necho started >> " + mark + "\n");
			Process.Start("chmod", "+x " + script).WaitForExit();
			WriteIni(HostIni("unused", "EN_MBOX=1", "EN_APR=1", "ARPPATH=" + script));
			Run(() => {
				Form1 f = Start();
				Host(f).host->nSwitchPing = 2;
				// HoldBoxes keeps the change's message box open. A second refresh in that time
				// must not log the change again. Once the box is released, exactly one box and one
				// script run must be seen.
				HoldBoxes = true;
				Click(f, "リストの更新UToolStripMenuItem");
				WaitFor(() => File.Exists(mark));
				// The next ping, while the box waits, finds no change and takes the change's log line,
				// before or after the start line.
				Click(f, "リストの更新UToolStripMenuItem");
				// The fixed waits give any repeated log line, box or script run time to appear
				// before the single counts are checked.
				System.Threading.Thread.Sleep(1000);
				Assert.Single(Get<ListView>(f, "lstvLog").Items.Cast<ListViewItem>(), i => i.Text.EndsWith("127.0.0.1非接続から接続に変わりました"));
				HoldBoxes = false;
				WaitFor(() => Boxes.Count > 0);
				System.Threading.Thread.Sleep(500);
				Assert.Single(Boxes);
				Assert.Single(File.ReadAllLines(mark));
				f.Close();
			});
		}

		[Fact]
		public void RelatedProgramThatCannotStartGivesTheSystemErrorByMailAndMessageBox()
		{
			// The related program does not exist, so starting it fails. With system-error
			// reporting on, the error text is sent by message box and by mail in place of the
			// usual body, and the host's stored body must stay unchanged.
			WriteIni(HostIni("syserr", "EN_APR=1", "ARPPATH=" + Path.Combine(dir, "missing"), "EN_MAIL=1", "INFO_SYSERR=1",
				"EN_MBOX=1", "EN_SYSERR=1", "TEXT=usual body"));
			Run(() => {
				Form1 f = Start();
				Recover(f);
				WaitFor(() => Boxes.Count == 2 && smtp.Mails("syserr").Length == 1);
				// The error box comes first and the change box second.
				Assert.Equal("127.0.0.1非接続から接続に変わりました", Boxes[1]);
				Assert.NotEmpty(Boxes[0]);
				string mail = smtp.Mails("syserr")[0];
				Assert.Contains(Boxes[0], mail);
				Assert.DoesNotContain("usual body", mail);
				// sMailBody points to an ANSI string in the host record.
				Assert.Equal("usual body", Marshal.PtrToStringAnsi((IntPtr)Host(f).host->sMailBody));
				f.Close();
			});
		}

		[Fact]
		public void LanMessageGoesToTheTickedAddressesOnlyWithTheMessageText()
		{
			// Walks up from the test binary folder until one holds a stubs directory, then puts
			// that directory first on PATH; the test reads what is sent from the file named in
			// NET_SEND_LOG.
			string stubs = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(stubs, "stubs")))
				stubs = Path.GetDirectoryName(stubs);
			string sent = Path.Combine(dir, "sent");
			Environment.SetEnvironmentVariable("PATH", Path.Combine(stubs, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
			Environment.SetEnvironmentVariable("NET_SEND_LOG", sent);
			// Four destinations with flags 1, 0, 1 and 1 are set, so only the three ticked ones
			// may receive the text. The lines are sorted before comparing, since the sends may
			// finish in any order.
			WriteIni(HostIni("unused", "EN_LANMES=1", "MES_LISTCOUNT=4", "Mes_Dest0=127.0.0.2,1", "Mes_Dest1=127.0.0.3,0",
				"Mes_Dest2=127.0.0.4,1", "Mes_Dest3=::1,1", "MESSAGE=host is back"));
			Run(() => {
				Form1 f = Start();
				Recover(f);
				WaitFor(() => File.Exists(sent) && File.ReadAllLines(sent).Length == 3);
				f.Close();
			});
			Assert.Equal(new[] { "127.0.0.2 host is back", "127.0.0.4 host is back", "::1 host is back" },
				File.ReadAllLines(sent).OrderBy(l => l, StringComparer.Ordinal).ToArray());
		}

		[Fact]
		public void MailIsSentAtTheStartAndOnTheHour()
		{
			// INFO_START_SERVICE sends one mail at start, and INFO_EXECUTE sends another when a
			// tick finds that nMailHour differs from the current hour.
			WriteIni(HostIni("report", "EN_MAIL=1", "INFO_START_SERVICE=1", "INFO_EXECUTE=1", "TEXT=all well"));
			Run(() => {
				Form1 f = Start();
				MyHostClass mh = Host(f);
				WaitFor(() => smtp.Mails("report").Length == 1);
				Assert.Contains("all well", smtp.Mails("report")[0]);
				// A tick within the same hour sends nothing more.
				Call(f, "MyTimer_Tick", null, EventArgs.Empty);
				Assert.Single(smtp.Mails("report"));
				Set(mh, "nMailHour", (DateTime.Now.Hour + 1) % 24);
				Call(f, "MyTimer_Tick", null, EventArgs.Empty);
				WaitFor(() => smtp.Mails("report").Length == 2);
				Assert.False(mh.host->bClockMailRequest);
				f.Close();
			});
		}

		[Fact]
		public void MailThatCannotBeSentEndsNeitherTheStartNorMonitoring()
		{
			// The port is replaced with a fresh free port that nothing listens on, so the start
			// mail fails, yet the refresh must still finish its ping.
			string[] ini = HostIni("lost", "EN_MAIL=1", "INFO_START_SERVICE=1");
			ini[3] = "SMTP_PORT=" + Smtp.FreePort();
			WriteIni(ini);
			Run(() => {
				Form1 f = Start();
				Click(f, "リストの更新UToolStripMenuItem");
				WaitFor(() => Host(f).host->nSwitchPing == 1);
				f.Close();
			});
		}

		[Fact]
		public void MessageSettingsAreKeptWithTheHostAndReadBack()
		{
			// HostSetting's button3 opens MessageSetting before OK is pressed. Two destinations
			// are added, the second is unticked, and the text is set. They are saved as Mes_Dest
			// entries in the form address,flag and as MESSAGE.
			Run(() => {
				Form1 f = Start();
				Answer("HostSetting", d => {
					Get<TextBox>(d, "textBox1").Text = "127.0.0.1";
					Get<Button>(d, "button3").PerformClick();
					Get<Button>(d, "button1").PerformClick();
				});
				Answer("MessageSetting", d => {
					foreach (string a in new[] { "127.0.0.2", "127.0.0.3" }) {
						Get<TextBox>(d, "textBox1").Text = a;
						Get<Button>(d, "button3").PerformClick();
					}
					Get<CheckedListBox>(d, "checkedListBox1").SetItemChecked(1, false);
					Get<TextBox>(d, "textBox2").Text = "check it";
					Get<Button>(d, "button1").PerformClick();
				});
				Click(f, "追加AToolStripMenuItem");
				f.Close();
			});
			Assert.Equal("127.0.0.2,1", IniData("127.0.0.1", "Mes_Dest0"));
			Assert.Equal("127.0.0.3,0", IniData("127.0.0.1", "Mes_Dest1"));
			Assert.Equal("check it", IniData("127.0.0.1", "MESSAGE"));
			Run(() => {
				Form1 f = Start();
				f.Show();
				Get<ListView>(f, "listView1").Items[0].Selected = true;
				// On the change dialog, button3 must open MessageSetting already filled with the
				// saved list and text; both dialogs are then cancelled.
				string[] shown = null;
				string text = null;
				Answer("HostSetting", d => {
					Get<Button>(d, "button3").PerformClick();
					Get<Button>(d, "button2").PerformClick();
				});
				Answer("MessageSetting", d => {
					shown = ((MessageSetting)d).GetDestList();
					text = Get<TextBox>(d, "textBox2").Text;
					Get<Button>(d, "button2").PerformClick();
				});
				Click(f, "修正UToolStripMenuItem");
				Assert.Equal(new[] { "127.0.0.2,1", "127.0.0.3,0" }, shown);
				Assert.Equal("check it", text);
				f.Close();
			});
		}

		[Fact]
		public void MessageSettingRefusesEmptyWrongAndRepeatedAddressesAndAnIncompleteOk()
		{
			// Each refusal shows a box and keeps the dialog open: OK with no destination, an empty
			// address, a malformed address, a repeated address, and OK with an empty body. The one
			// accepted address is still listed after Cancel.
			Run(() => {
				MessageSetting ms = new MessageSetting();
				DialogResult result = DialogResult.None;
				Answer("MessageSetting", d => {
					TextBox address = Get<TextBox>(d, "textBox1"), body = Get<TextBox>(d, "textBox2");
					Button add = Get<Button>(d, "button3"), ok = Get<Button>(d, "button1");
					body.Text = "x";
					ok.PerformClick();
					address.Text = "";
					add.PerformClick();
					address.Text = "1.2.3";
					add.PerformClick();
					address.Text = "127.0.0.2";
					add.PerformClick();
					add.PerformClick();
					body.Text = "";
					ok.PerformClick();
					Get<Button>(d, "button2").PerformClick();
				});
				result = ms.ShowDialog();
				Assert.Equal(DialogResult.Cancel, result);
				Assert.Equal(new[] { "アドレスが登録されていません", "IPアドレスが未入力です", "IPアドレスが不正です",
					"IPアドレスが重複しています", "本文が未入力です" }, Boxes.ToArray());
				Assert.Equal(new[] { "127.0.0.2,1" }, ms.GetDestList());

				// IPv6: every block is checked, and a leading "::" is one empty block.
				MessageSetting v6 = new MessageSetting();
				// Switches the dialog's address check to IPv6, so a non-hex block and a five-digit
				// block are refused while the loopback form is accepted.
				v6.SetIPv6Flg(true);
				Answer("MessageSetting", d => {
					foreach (string a in new[] { "zz::1", "1:12345::1", "::1" }) {
						Get<TextBox>(d, "textBox1").Text = a;
						Get<Button>(d, "button3").PerformClick();
					}
					Get<Button>(d, "button2").PerformClick();
				});
				v6.ShowDialog();
				// Skip(5) steps over the five boxes from the first dialog, because Boxes keeps
				// growing within one Run.
				Assert.Equal(new[] { "IPアドレスが不正です", "IPアドレスが不正です" }, Boxes.Skip(5).ToArray());
				Assert.Equal(new[] { "::1,1" }, v6.GetDestList());
			});
		}
	}
}
