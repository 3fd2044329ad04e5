/*
 * Holds one monitored host's settings in an unmanaged MyHostStruct and turns ping results into
 * timestamped log entries and notifications. CheckPing counts calls and starts ThreadPing on a
 * background thread. ThreadPing runs a MyPingClass ping on its own thread, waits for it, then
 * records the outcome through LogPing and sets the host's current icon. LogPing and LogTerm log
 * only changes of state, pushing text through LogUpdate onto a synchronized stack that LogPop
 * drains newest first. Notifications follow the struct's flags: a message box, starting the
 * configured program, SendMail or SendMessage. Dispose frees the controls, the struct's three
 * unmanaged strings and the struct itself.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace HostSonar
{
	/// <summary>
	/// ホスト定義構造体
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public unsafe struct MyHostStruct {
		/// <summary>
		/// Offset 32 starts a free slot of 12 bytes, so this field overlaps no other field with
		/// 4-byte or 8-byte pointers.
		/// </summary>
		[FieldOffset(32)]  public void* sHostAddress;		//リモートホストのアドレス(IPv6対応)
		/// <summary>
		/// Explicit offsets fix each field's byte position. Bytes 0–3, 28–31 and other gaps hold no
		/// field, so any new field needs an offset that overlaps nothing.
		/// </summary>
		[FieldOffset(4)]   public int nPingType;			//Ping種別
		[FieldOffset(8)]   public int nMonitorInterval;		//監視間隔
		[FieldOffset(12)]  public int nTimeMonitoring;		//正常時のサイクル
		[FieldOffset(16)]  public int nTimeCycle;			//接続失敗時のサイクル
		[FieldOffset(20)]  public int nTimeoutLimit;		//デフォルトのタイムアウト
		[FieldOffset(24)]  public int nMonitorCount;		//監視カウンタ
		[FieldOffset(44)]  public bool bMailEnable;			//メール送信フラグ
		[FieldOffset(45)]  public bool bComErrMessage;		//エラー時のメッセージ表示フラグ
		[FieldOffset(46)]  public bool bSysErrMessage;		//システムエラー時のメッセージ表示フラグ
		[FieldOffset(47)]  public bool bComErrSendMessage;	//エラー時のメッセージ送信フラグ
		[FieldOffset(48)]  public bool bComErrApr;			//関連プログラム起動フラグ
		[FieldOffset(52)]  public void* sAprPath;			//関連プログラムのパス
		[FieldOffset(88)]  public void* sMailBody;			//メール送信時のボディ
		[FieldOffset(120)] public bool bSysErrMail;			//システムエラー時メール送信フラグ
		[FieldOffset(121)] public bool bStartMail;			//サービス開始時メール送信フラグ
		[FieldOffset(123)] public bool bClockMail;			//定刻メール送信フラグ
		[FieldOffset(124)] public bool bClockMailRequest;	//定時メールの送信状態
		[FieldOffset(136)] public int nSwitchLog;			//終了ログ
		[FieldOffset(140)] public int nSwitchPing;			//Ping監視状態
		[FieldOffset(152)] public int nPingCount;			//カウント数
		/// <summary>
		/// The four icon ints sit at adjacent offsets 164, 168, 172 and 176. GetIconIndex indexes
		/// from nIconNormal, so nType 0, 1, 2 and 3 give nIconNormal, nIconTimeOut, nIconDown and
		/// nIconNow. Keep them adjacent and in this order.
		/// </summary>
		[FieldOffset(164)] public int nIconNormal;			//コンピュータアイコンのインデックス(正常時)
		[FieldOffset(168)] public int nIconTimeOut;			//コンピュータアイコンのインデックス(応答無の時)
		[FieldOffset(172)] public int nIconDown;			//コンピュータアイコンのインデックス(ダウン)
		[FieldOffset(176)] public int nIconNow;				//表示中のアイコン
	}

	/// <summary>
	/// ホスト定義クラス
	/// </summary>
	public partial class MyHostClass : System.IDisposable 
	{
		//非管理ポインタを宣言する
		public unsafe MyHostStruct* host;
		//ログ格納シートの宣言
		private string[] asLogStack;

		private int now_port_count;
		private ImageList my_img;						//イメージリスト
		private unsafe MyIconStruct* my_icon;			//アイコン情報
		private ListBox ThreadListTCP;					//TCPスレッド管理テーブル
		private ListBox ThreadListUDP;					//UDPスレッド管理テーブル

		//デストラクタ
		private unsafe void ReleaseResources()
		{
			//コントロールを解放する
			if (ThreadListTCP != null)
			{
				ThreadListTCP.Dispose();
			}
			if (ThreadListUDP != null)
			{
				ThreadListUDP.Dispose();
			}
			if (my_img != null)
			{
				//イメージリストインスタンスを解放する
				my_img.Dispose();
			}
			//ログ格納シートをクリアする
			asLogStack = null;
			//構造体の文字列と構造体のメモリを解放する
			if (host != null)
			{
				// The strings are freed before the struct, because their pointers are read through
				// host, and that memory would already be released if host went first.
				Marshal.FreeHGlobal((IntPtr)host->sHostAddress);
				Marshal.FreeHGlobal((IntPtr)host->sAprPath);
				Marshal.FreeHGlobal((IntPtr)host->sMailBody);
				Marshal.FreeHGlobal((IntPtr)host);
			}
		}

		//IPアドレスを取得する
		public unsafe string GetIP() {
			//文字列を返す
			return Marshal.PtrToStringAnsi((IntPtr)host->sHostAddress);
		}
		//アイコン番号を取得する
		public unsafe int GetIconIndex(int nType) {
			//種別に対応するアイコン番号を返す
			return (&host->nIconNormal)[nType];
		}
		//イメージリストを取得する
		public ImageList GetImageList() {
			return my_img;
		}
		//アイコンリストを取得する
		public unsafe MyIconStruct* GetIconList() {
			return my_icon;
		}
		//接続状態変化通知処理
		private unsafe void LogTerm(int nState) {
			// Logs only when nSwitchLog changes. nState 0 logs the end of monitoring and any other
			// value logs the start, so repeating a state adds nothing.
			string msg = null;
			//状態に変化がないとき
			if (nState==host->nSwitchLog) {
				host->nSwitchLog = nState;
				return;
			}
			//文字列の種別を決定する
			if (nState==0) {
				msg = GetIP() + "の監視を終了します";
			}
			else {
				msg = GetIP() + "の監視を始めます";
			}

			//リストに転送する
			host->nSwitchLog = nState;
			LogUpdate(msg);
		}

		//ホストにPingを発射するスレッド
		private unsafe void ThreadPing()
		{
			// Runs on CheckPing's background thread and blocks in Join until the ping thread ends.
			// Success logs state 1 and shows nIconNormal; failure logs state 2 and shows
			// nIconDown.
			MyPingClass pin = null;
			Thread th = null;
			ThreadStart pinst = null;

			//Pingを初期化する
			pin = new MyPingClass();
			//Ping発射スレッドを設定する
			pin.SetMember(host->nPingCount, GetIP(), host->nTimeMonitoring, host->nTimeCycle, host->nTimeoutLimit, host->nPingType);
			//Ping発射デリゲートを宣言する
			pinst = new ThreadStart(pin.SendPing);
			//リソースをBGスレッドで並行処理する
			th = new Thread(pinst);
			//バックグラウンドモードに設定
			th.IsBackground = true;
			//Pingを送信する
			th.Start();
			//スレッドが終了するまで待つ
			th.Join();

			//結果に応じてアイコンを設定する
			if (pin.GetResult()) {
				//正常
				this.LogPing(1);
				//アイコン変更
				host->nIconNow = host->nIconNormal;
			}
			else {
				//異常
				this.LogPing(2);
				//アイコン番号変更
				host->nIconNow = host->nIconDown;
			}

			//使用済みのリソースを解放する
			if (pin != null)
				pin.Dispose();
		}

		//スレッドを経由してPingインスタンスを作成、実行する
		private unsafe void CheckPing(bool bExecute)
		{
			// With nMonitorInterval 3 and bExecute false, the count starting at 0 rises to 1, 2
			// and 3 over three calls, and the fourth call pings and resets it to 0. bExecute
			// forces a ping and leaves the counter alone.
			Thread th=null;
			ThreadStart pinst=null;
			//監視タイミングを判定する
			if (host->nMonitorCount>=host->nMonitorInterval || bExecute)
			{
				//タイミングを決定する
				pinst = new ThreadStart(this.ThreadPing);
				// The thread is not joined, so CheckPing returns before the ping finishes.
				th = new Thread(pinst);
				//バックグラウンドモードに設定
				th.IsBackground = true;
				//Pingを送信する
				th.Start();

				//外部イベントの場合はカウントをクリアしない
				if (!bExecute)
					host->nMonitorCount = 0;
			}
			else {
				//カウンタを増やす
				host->nMonitorCount++;
			}
		}

		//ホストログ通知処理
		private unsafe void LogPing(int nState) {
			// An nSwitchPing of 0 means no result has been seen yet. The first result is logged as
			// connected or not connected, and later changes are logged as switches. Only switches
			// reach ErrorNotice: 0→2 logs without a notice, while 1→2 logs and notifies.
			string msg=null;
			int nOld;
			msg = string.Empty;

			//状態に変化がないとき
			if (nState == host->nSwitchPing) {
				host->nSwitchPing = nState;
				return;
			}

			//初回の通知か？
			if (host->nSwitchPing == 0)
			{
				//文字列の種別を決定する
				if (nState == 1) {
					msg = GetIP() + "接続しました";
				}
				else if (nState == 2) {
					msg = GetIP() + "接続できませんでした";
				}
			}
			else {
				//接続状態が切り替わったとき
				if (nState == 1) {
					msg = GetIP() + "非接続から接続に変わりました";
				}
				else if (nState == 2) {
					msg = GetIP() + "接続から非接続に変わりました";
				}
			}
			//リストに転送する(通知のメッセージBoxを待つ間に次のPingが同じ変化を通知しないよう、先に転送する)
			nOld = host->nSwitchPing;
			host->nSwitchPing = nState;
			LogUpdate(msg);

			//通信状態報告関数
			if (nOld != 0 && msg != string.Empty)
				this.ErrorNotice(msg);
		}

		//ログスタックにデータを積む処理(Pingスレッドから呼ばれるのでLogPopと排他する)
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void LogPush(string str)
		{
			// Grows the array by one: it copies into asBuf, reallocates one element longer, copies
			// back and stores str last. Synchronized locks this instance, the same lock LogPop
			// uses.
			int i;
			string[] asBuf = new string[asLogStack.Length];
			//情報を写す
			for (i = 0; i < asBuf.Length; i++)
			{
				asBuf[i] = asLogStack[i];
			}
			//ログ格納クラスのサイズを変更する
			asLogStack = null;
			asLogStack = new string[asBuf.Length + 1];
			//情報を写す
			for (i = 0; i < asBuf.Length; i++)
			{
				asLogStack[i] = asBuf[i];
			}
			asLogStack[asBuf.Length] = str;
			//ログ格納クラスのバッファを解放する
			asBuf = null;
		}

		//ログスタックからデータを取り出す処理
		[MethodImpl(MethodImplOptions.Synchronized)]
		public string LogPop()
		{
			// Returns the most recently pushed entry. LogUpdate entries always carry a timestamp,
			// so string.Empty here means the stack is empty.
			string sLog=null;
			string[] asBuf=null;
			//ログが存在するかチェックする
			if (asLogStack.Length <= 0)
			{
				return string.Empty;
			}

			//ログから取り出す
			sLog = this.asLogStack[asLogStack.Length - 1];

			//ログ格納クラスのサイズを変更する
			asBuf = new string[asLogStack.Length-1];
			//情報を写す
			for (int i = 0; i < asBuf.Length; i++)
			{
				asBuf[i] = asLogStack[i];
			}
			asLogStack = null;
			asLogStack = new string[asBuf.Length];
			//情報を写す
			for (int i = 0; i < asBuf.Length; i++)
			{
				asLogStack[i] = asBuf[i];
			}

			asBuf = null;

			return sLog;
		}

		//ログ解説更新処理
		private void LogUpdate(string str) {
			//Log更新
			str = GetNowDateMD() + "-" + GetNowTimeHMS() + "-" + str;
			//スタックを更新する
			LogPush(str);
		}


		//時刻送信のフラグをチェックし、条件が合致すればメールを送信する
		private unsafe void ExecuteTimeMail()
		{
			//時刻メールの送信フラグがあるかどうか判定する
			if (host->bClockMailRequest != false) {
				//時刻メールの送信可否を判定する
				if (host->bMailEnable != false && host->bClockMail != false) {
					//メール送信処理
					SendMail();
				}
				//ホストデータの時刻メールフラグをクリアする
				host->bClockMailRequest = false;
			}
		}

		//サービス開始時のメール送信処理
		public unsafe void ServiceStartMail()
		{
			if (host->bMailEnable != false && host->bStartMail != false) {
				//メール送信処理
				SendMail();
			}
		}

		//関連プログラム起動を行なう処理
		private unsafe void ErrorNoticeAPR()
		{
			// Starts the stored path as a process and disposes the Process object at once, without
			// waiting for it. Any exception goes to SystemErrorNotice instead of propagating.
			Process proc = null;
			//例外処理
			try
			{
				//起動する
				proc = Process.Start(Marshal.PtrToStringAnsi((IntPtr)host->sAprPath));
				//プロセスのハンドルを解放する
				if (proc != null)
					proc.Dispose();
			}
			catch (Exception ex)
			{
				//エラーを通知する
				SystemErrorNotice(ex.Message);
			}
		}


		//メッセージBox表示を行なう処理
		private void ErrorNoticeMB(string str)
		{
			//エラーメッセージを表示する
			MessageBox.Show(str, "HostSonar");
		}

		//エラー通知処理
		private unsafe void ErrorNotice(string str)
		{
			//関連プログラム起動フラグがオンであった場合
			if (host->bComErrApr) {
				//関連プログラム起動を行なう
				this.ErrorNoticeAPR();
			}
			//エラー時のメッセージ表示がオンであった場合
			if (host->bComErrMessage) {
				//メッセージBox表示を行なう
				this.ErrorNoticeMB(str);
			}
			//エラー時のメッセージ送信がオンであった場合
			if (host->bComErrSendMessage) {
				//エラー時メッセージ送信を行なう
				this.SendMessage();
			}
		}

		//イベントMsgBox表示
		private void SysErrMB(string str) {
			//エラーメッセージを表示する
			MessageBox.Show(str, "HostSonar");
		}
		//メール送信
		private unsafe void SysErrMail(string str) {
			// The error text is swapped into host->sMailBody while SendMail runs, then the saved
			// body is copied back. Each swap frees the old buffer before storing the new one.
			string sOldMailBody;
			//メール送信前に本文を置き換える
			sOldMailBody = Marshal.PtrToStringAnsi((IntPtr)host->sMailBody);
			Marshal.FreeHGlobal((IntPtr)host->sMailBody);
			host->sMailBody = (void*)Marshal.StringToHGlobalAnsi(str);
			//メール送信
			SendMail();
			//もとに戻す
			Marshal.FreeHGlobal((IntPtr)host->sMailBody);
			host->sMailBody = (void*)Marshal.StringToHGlobalAnsi(sOldMailBody);
		}

		//システムの状態変更を通知する処理
		private unsafe void SystemErrorNotice(string str)
		{
			//イベントメール送信フラグがオンであった場合
			if (host->bMailEnable != false && host->bSysErrMail != false) {
				//メール送信を行なう
				this.SysErrMail(str);
			}
			//イベントMsgBox表示フラグがオンであった場合
			if (host->bComErrMessage != false && host->bSysErrMessage != false) {
				//MsgBox表示
				this.SysErrMB(str);
			}
		}

		//現在時刻(時分秒)を返す処理
		private string GetNowTimeHMS()
		{
			string rtstr=null;
			DateTime tim = DateTime.Now;

			rtstr = BridgeZero(tim.Hour) + ":" + BridgeZero(tim.Minute) + ":" + BridgeZero(tim.Second);
			//戻り値を設定する
			return rtstr;
		}
		//現在の日付（月日）を返す処理
		private string GetNowDateMD() {
			string rtstr=null;
			DateTime date = DateTime.Now;

			rtstr = BridgeZero(date.Month) + "/" + BridgeZero(date.Day);
			//戻り値を設定する
			return rtstr;
		}
		//１０未満を 0x となるように変換する処理
		private string BridgeZero(int num)
		{
			// Pads values 0 to 9 to two digits: 7 gives "07", and 12 stays "12".
			if (num <= 9)
				return "0" + num;
			else
				return "" + num;
		}

		//Dispose()で呼ばれる場合
		protected virtual void Dispose(bool disposeing)
		{
			// Managed controls and unmanaged host memory are released only when disposing is true.
			if (disposeing)
			{
				//リソースを解放する
				this.ReleaseResources();
			}
		}

		//リソースを解放するディスポーザ
		public void Dispose()
		{
			//リソースを解放する
			Dispose(true);
			//GCにファイナライザを呼ばないように話す
			GC.SuppressFinalize(this);
		}
	}
}
