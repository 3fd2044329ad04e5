/*
 * Keeps one monitored host as an unmanaged MyHostStruct record and handles editing, polling,
 * property listing and alerts for it. Set opens HostSetting with values read from the ini file. On
 * OK it writes the record and settings back and takes its own copy of the caller's image list.
 * CheckHost runs on each tick: it logs, pings, and raises the hourly mail request when the clock
 * hour changes. SendMail and SendMessage reread their settings from the ini file on every call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net.Mail;
using System.Runtime.InteropServices;

namespace HostSonar
{
	/// <summary>
	/// ホスト定義クラス(設定、監視、プロパティ、メールとメッセージの送信)
	/// </summary>
	public partial class MyHostClass
	{
		/// <summary>
		/// Set at construction, so the first hourly request comes at the next hour change, not at
		/// startup.
		/// </summary>
		private int nMailHour;							//定時メールを判定した時刻(時)

		//コンストラクタ
		public unsafe MyHostClass()
		{
			//構造体のメモリを確保してクリアする
			host = (MyHostStruct*)Marshal.AllocHGlobal(sizeof(MyHostStruct));
			*host = new MyHostStruct();
			//監視の初期値
			host->nMonitorInterval = 10;
			// These defaults remain in force for any numeric key the ini file lacks.
			host->nTimeMonitoring = 60000;
			host->nTimeCycle = 500;
			host->nTimeoutLimit = 1000;
			host->nPingCount = 3;
			//ログ格納シートを空にする
			asLogStack = new string[0];
			nMailHour = DateTime.Now.Hour;
		}

		//ホスト設定画面で設定し、iniファイルに保存する
		public unsafe bool Set(ImageList img, MyIconStruct* icon, string[] ipList, int count)
		{
			bool ret = false;
			string sPath = MyIO.GetIniPath();
			string sMes;
			MyIO mi = new MyIO();
			HostSetting hs = new HostSetting();

			//画面にホストの値を設定する
			string[] asMesList = mi.GetMesList(GetIP(), sPath, out sMes);
			hs.SetData(host, ipList, mi.GetMailData(GetIP(), sPath), asMesList, sMes);
			if (hs.ShowDialog() == DialogResult.OK) {
				//ホストに値を写して保存する
				hs.GetData(host);
				mi.SetHostData(host, hs.GetMailData(), hs.GetMesList(), hs.GetMessage(), sPath);
				// HOST_COUNT in the HOSTSONAR section is overwritten with the caller's count on
				// every successful save.
				mi.SetSaveIniFile("HOSTSONAR", "HOST_COUNT", count, sPath);
				//イメージリストは呼び出し元と別に持つ
				if (my_img != null) {
					my_img.Dispose();
				}
				// The list is rebuilt on every OK, and the previous copy is disposed first.
				my_img = new ImageList();
				my_img.ColorDepth = img.ColorDepth;
				my_img.ImageSize = img.ImageSize;
				foreach (Image im in img.Images) {
					my_img.Images.Add(im);
				}
				// Only the pointer is stored; the caller keeps the icon record.
				my_icon = icon;
				ret = true;
			}
			hs.Dispose();
			mi.Dispose();
			// Returns true only when the dialog closed with OK and the data was written.
			return ret;
		}

		//ホストを監視する(1秒ごと、bExecuteは即時実行)
		public unsafe void CheckHost(bool bExecute)
		{
			//監視開始を通知する
			LogTerm(1);
			//Pingを発射する
			CheckPing(bExecute);
			//正時を過ぎたら定時メールを要求する
			if (DateTime.Now.Hour != nMailHour) {
				nMailHour = DateTime.Now.Hour;
				host->bClockMailRequest = true;
			}
			ExecuteTimeMail();
		}

		//プロパティ一覧を作成する
		public unsafe ListView GetProperty()
		{
			ListView lv = new ListView();
			string[] asState = { "未確認", "接続", "非接続" };

			AddProperty(lv, "アドレス", GetIP(), -1);
			AddProperty(lv, "IPバージョン", host->nPingType == 0 ? "IPv4" : "IPv6", -1);
			AddProperty(lv, "監視間隔", host->nMonitorInterval + "秒", -1);
			AddProperty(lv, "タイムアウト", host->nTimeoutLimit + "ms", -1);
			AddProperty(lv, "送信回数", host->nPingCount + "回", -1);
			// nSwitchPing values 0, 1 and 2 pick 未確認, 接続 and 非接続. Only this row shows an icon; the
			// other rows pass -1.
			AddProperty(lv, "状態", asState[host->nSwitchPing], host->nIconNow);
			AddProperty(lv, "メッセージ表示", host->bComErrMessage ? "オン" : "オフ", -1);
			AddProperty(lv, "関連プログラム", host->bComErrApr ? "オン" : "オフ", -1);
			AddProperty(lv, "メッセージ送信", host->bComErrSendMessage ? "オン" : "オフ", -1);
			AddProperty(lv, "メール送信", host->bMailEnable ? "オン" : "オフ", -1);
			return lv;
		}

		//プロパティを1行追加する(値とアイコンは項目に、名前は2列目に)
		private void AddProperty(ListView lv, string sName, string sValue, int nIcon)
		{
			ListViewItem item = lv.Items.Add(sValue);
			item.SubItems.Add(sName);
			item.ImageIndex = nIcon;
		}

		//メール送信
		public unsafe void SendMail()
		{
			MyIO mi = new MyIO();
			string[] asMail = mi.GetMailData(GetIP(), MyIO.GetIniPath());
			mi.Dispose();

			// Any exception ends the attempt without notice. Examples are a non-numeric port from
			// int.Parse, an empty sender address or an SMTP failure.
			try {
				//SMTPサーバ、ポート、送信者、宛先1〜3、件名の順
				using (MailMessage mm = new MailMessage())
				using (SmtpClient sc = new SmtpClient(asMail[0], int.Parse(asMail[1]))) {
					mm.From = new MailAddress(asMail[2]);
					// Indexes 3 to 5 are the three destinations, and empty ones are skipped.
					for (int i = 3; i <= 5; i++) {
						if (asMail[i] != string.Empty) {
							mm.To.Add(asMail[i]);
						}
					}
					mm.Subject = asMail[6];
					mm.Body = Marshal.PtrToStringAnsi((IntPtr)host->sMailBody);
					sc.Send(mm);
				}
			}
			catch (Exception) {
				//送信できなくても監視は続ける
			}
		}

		//LANメッセージ送信(チェックされた送信先へnet sendで送る)
		public void SendMessage()
		{
			string sMes;
			string[] asDest;
			MyIO mi = new MyIO();
			string[] asList = mi.GetMesList(GetIP(), MyIO.GetIniPath(), out sMes);
			mi.Dispose();

			foreach (string s in asList) {
				asDest = s.Split(',');
				// Only entries flagged 1 are sent. Each one starts its own net send process with
				// the shared text, and a start failure is reported before the loop moves on.
				if (asDest[1] == "1") {
					try {
						Process.Start("net", "send " + asDest[0] + " " + sMes);
					}
					catch (Exception ex) {
						SystemErrorNotice(ex.Message);
					}
				}
			}
		}
	}
}
