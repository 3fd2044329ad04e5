/*
 * Drives Form1 and its host dialog end to end: adding, changing and deleting hosts, the property
 * pane, the dialog's address checks, and MyIO's IPv6 check. Each test runs inside Run, queues
 * HostSetting replies with Answer and message-box replies through BoxAnswers, and reads the ini
 * file after the form closes. A second Run then shows what a restart reads back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace HostSonar.Tests
{
	public class HostTests : Ui
	{
		/// <summary>
		/// Builds a HostSetting reply that fills the address, the IPv6 box, the icon choice and the
		/// interval, then presses button1, which the tests use as OK.
		/// </summary>
		static Action<Form> Fill(string address, bool ipv6, int icon, int interval)
		{
			return d => {
				Get<TextBox>(d, "textBox1").Text = address;
				Get<CheckBox>(d, "checkBox1").Checked = ipv6;
				Get<ComboBox>(d, "comboBox1").SelectedIndex = icon;
				Get<NumericUpDown>(d, "numericUpDown1").Value = interval;
				Get<Button>(d, "button1").PerformClick();
			};
		}

		[Fact]
		public void AddedHostsAppearWithTheirIconsAndComeBackAtNextStart()
		{
			// Each click on an add item uses the next queued reply, in the order the replies were
			// queued.
			Run(() => {
				Form1 f = Start();
				Answer("HostSetting", Fill("127.0.0.1", false, 1, 30));
				Click(f, "追加AToolStripMenuItem");
				Answer("HostSetting", Fill("::1", true, 0, 20));
				Click(f, "toolStripMenuItem1");
				ListView list = Get<ListView>(f, "listView1");
				Assert.Equal(2, list.Items.Count);
				// Icon choice 1 shows as image index 3, and two added hosts leave six images in
				// the list.
				Assert.Equal(3, list.Items[(int)Call(f, "GetListViewByIP", "127.0.0.1")].ImageIndex);
				Assert.Equal(6, Get<ImageList>(f, "imageList1").Images.Count);
				f.Close();
			});
			// The host count is checked only after the form has closed, so it must already be
			// written by then.
			Assert.Equal("2", IniData("HOSTSONAR", "HOST_COUNT"));
			Run(() => {
				Form1 f = Start();
				ListView list = Get<ListView>(f, "listView1");
				Assert.Equal(new[] { "127.0.0.1", "::1" }, new[] { list.Items[0].Text, list.Items[1].Text });
				Assert.Equal(3, list.Items[0].ImageIndex);
				Assert.Equal(0, list.Items[1].ImageIndex);
				// The IPv6 box is stored as nPingType 1 and the interval as nMonitorInterval 20 in
				// the record that host points to.
				unsafe {
					MyHostClass v6 = Call(f, "GetAryHost", "::1") as MyHostClass;
					Assert.Equal(1, v6.host->nPingType);
					Assert.Equal(20, v6.host->nMonitorInterval);
				}
				f.Close();
			});
		}

		[Fact]
		public void ChangeFillsTheDialogAndMovesTheHostToItsNewAddress()
		{
			// The first host has icon 1 and interval 30, and the dialog must show those values
			// before they are changed.
			WriteIni("[127.0.0.1]", "ICON_INDEX=1", "PING_DISTANCE=30", "[127.0.0.10]");
			Run(() => {
				Form1 f = Start();
				f.Show();
				ListView list = Get<ListView>(f, "listView1");
				list.Items[0].Selected = true;
				string shown = null;
				decimal interval = 0;
				Answer("HostSetting", d => {
					shown = Get<TextBox>(d, "textBox1").Text;
					interval = Get<NumericUpDown>(d, "numericUpDown1").Value;
					Fill("127.0.0.2", false, 0, 40)(d);
				});
				// Raises the list's double-click through its protected OnDoubleClick, which opens
				// the same dialog as a change.
				Call(list, "OnDoubleClick", EventArgs.Empty);
				Assert.Equal("127.0.0.1", shown);
				Assert.Equal(30, interval);
				// The new address sorts after 127.0.0.10, and the pane follows the changed host.
				Assert.Equal(new[] { "127.0.0.10", "127.0.0.2" }, new[] { list.Items[0].Text, list.Items[1].Text });
				Assert.Equal(0, list.Items[1].ImageIndex);
				Assert.Equal("127.0.0.2", Get<ListView>(f, "lstvProperty").Items[0].Text);
				f.Close();
			});
			// The old section must be gone after the change, and the new section holds the new
			// interval.
			Assert.Null(IniData("127.0.0.1", "PING_DISTANCE"));
			Assert.Equal("40", IniData("127.0.0.2", "PING_DISTANCE"));
		}

		[Fact]
		public void DeleteRemovesTheSelectedHostsOnlyAfterConfirmation()
		{
			// Items 0 and 2 are selected, so only the middle host may remain.
			WriteIni("[127.0.0.1]", "[127.0.0.2]", "[127.0.0.3]", "[HOSTSONAR]", "HOST_COUNT=3");
			Run(() => {
				Form1 f = Start();
				f.Show();
				ListView list = Get<ListView>(f, "listView1");
				list.Items[0].Selected = true;
				list.Items[2].Selected = true;
				// The Delete key is answered No and changes nothing; the menu item is then
				// answered Yes.
				BoxAnswers.Enqueue(DialogResult.No);
				Call(f, "OnKeyDown", new KeyEventArgs(Keys.Delete));
				Assert.Equal(3, list.Items.Count);
				BoxAnswers.Enqueue(DialogResult.Yes);
				Click(f, "削除DToolStripMenuItem");
				Assert.Equal("127.0.0.2", ((ListViewItem)Assert.Single(list.Items)).Text);
				Assert.Single(Get<MyHostClass[]>(f, "aryHostList"));
				// Both ways of deleting must ask with the same text.
				Assert.Equal(new[] { "削除しますか？", "削除しますか？" }, Boxes.ToArray());
				f.Close();
			});
			// Whole sections are removed, and HOST_COUNT is rewritten to 1.
			Assert.Equal(new[] { "127.0.0.2", "HOSTSONAR" }, new MyIO().GetIniSectionNames(Ini));
			Assert.Equal("1", IniData("HOSTSONAR", "HOST_COUNT"));
		}

		[Fact]
		public void SelectingAHostFillsThePropertyPane()
		{
			// ICMP_VERSION=1 shows as IPv6, the timeout shows with ms, and EN_MAIL=1 shows as on.
			// The state starts as unconfirmed with image 0.
			WriteIni("[::1]", "ICMP_VERSION=1", "PING_TIMEOUT=700", "EN_MAIL=1");
			Run(() => {
				Form1 f = Start();
				f.Show();
				Get<ListView>(f, "listView1").Items[0].Selected = true;
				ListView pane = Get<ListView>(f, "lstvProperty");
				string[] names = new string[pane.Items.Count], values = new string[pane.Items.Count];
				for (int i = 0; i < names.Length; i++) {
					// Each pane row holds the value in the item text and the property name in
					// sub-item 1.
					names[i] = pane.Items[i].SubItems[1].Text;
					values[i] = pane.Items[i].Text;
				}
				Assert.Equal(new[] { "アドレス", "IPバージョン", "監視間隔", "タイムアウト", "送信回数", "状態", "メッセージ表示", "関連プログラム", "メッセージ送信", "メール送信" }, names);
				Assert.Equal("::1", values[Array.IndexOf(names, "アドレス")]);
				Assert.Equal("IPv6", values[Array.IndexOf(names, "IPバージョン")]);
				Assert.Equal("700ms", values[Array.IndexOf(names, "タイムアウト")]);
				Assert.Equal("オン", values[Array.IndexOf(names, "メール送信")]);
				int state = Array.IndexOf(names, "状態");
				Assert.Equal("未確認", values[state]);
				Assert.Equal(0, pane.Items[state].ImageIndex);
				// The first column's sub-item leaves the value that DrawItem drew in place.
				using (Bitmap bmp = new Bitmap(pane.Width, 16))
				using (Graphics g = Graphics.FromImage(bmp)) {
					Rectangle row = new Rectangle(0, 0, pane.Width, 16);
					ListViewItem item = pane.Items[state];
					// Captures the pixels along y=8 after DrawItem; DrawSubItem for column 0 must
					// then leave every one of them unchanged.
					Call(f, "lstvProperty_DrawItem", pane, new DrawListViewItemEventArgs(g, item, row, state, 0));
					Color[] drawn = new Color[bmp.Width];
					for (int x = 0; x < bmp.Width; x++)
						drawn[x] = bmp.GetPixel(x, 8);
					Call(f, "lstvProperty_DrawSubItem", pane, new DrawListViewSubItemEventArgs(g, row, item, item.SubItems[0], state, 0, pane.Columns[0], 0));
					for (int x = 0; x < bmp.Width; x++)
						Assert.Equal(drawn[x], bmp.GetPixel(x, 8));
				}
				f.Close();
			});
		}

		[Fact]
		public void DialogRefusesAWrongOrRepeatedAddressAndCancelChangesNothing()
		{
			// One host already exists, so the first reply is a duplicate. Every refused reply
			// leaves the dialog open for the next one. The loopback IPv6 form is refused because
			// the IPv6 box is off, and the last reply cancels.
			WriteIni("[127.0.0.1]");
			Run(() => {
				Form1 f = Start();
				Answer("HostSetting", Fill("127.0.0.1", false, 0, 10));
				Answer("HostSetting", Fill("::1", false, 0, 10));
				Answer("HostSetting", Fill("1.2.3", false, 0, 10));
				Answer("HostSetting", Fill("", true, 0, 10));
				Answer("HostSetting", d => Get<Button>(d, "button2").PerformClick());
				Click(f, "追加AToolStripMenuItem");
				Assert.Equal(new[] { "IPアドレスが重複しています", "IPアドレスが不正です", "IPアドレスが不正です", "IPアドレスが未入力です" }, Boxes.ToArray());
				Assert.Single(Get<ListView>(f, "listView1").Items);
				f.Close();
			});
			Assert.Equal(new[] { "127.0.0.1" }, new MyIO().GetIniSectionNames(Ini));
		}

		[Fact]
		public void IPv6CheckTakesTheAddressBeforePercentAndOneDoubleColon()
		{
			MyIO mi = new MyIO();
			// Passes 1 as the version flag, the same value that nPingType holds for IPv6.
			Func<string, bool> ok = a => (bool)Call(mi, "IPAddressCheck", a, 1);
			Assert.True(ok("::1"));
			// Text from % onward is ignored. Two double colons are refused, and so is a block
			// longer than four hex digits. Upper-case hex passes.
			Assert.True(ok("fe80::1%eth0"));
			Assert.False(ok("1::2::3"));
			Assert.False(ok("12345::1"));
			Assert.True(ok("FE80::1"));
		}
	}
}
