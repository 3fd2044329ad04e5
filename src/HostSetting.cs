/*
 * Shows a modal dialog for one host's monitoring, notification and mail settings. The caller fills
 * it with SetData from an unmanaged host record, the mail settings, the addresses already
 * registered and the message list. After ShowDialog returns OK, the caller reads the values back
 * with GetData, GetMailData, GetMesList and GetMessage. The message destinations and text are only
 * held here and are edited through a nested MessageSetting dialog. The set button closes with OK
 * only when the address is filled in, valid for the chosen IP version and not already registered.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace HostSonar
{
	/// <summary>
	/// ホスト設定フォームクラス
	/// </summary>
	public class HostSetting : System.Windows.Forms.Form
	{
		/// <summary>
		/// CheckAddress compares against these entries with an exact, case-sensitive match.
		/// </summary>
		string[] asIPList;				//登録済みのアドレス(重複チェック用)
		string[] asMesList;				//メッセージ送信先リスト("アドレス,1"か"アドレス,0")
		string sMes;					//メッセージ本文
		/// <summary>
		/// Mail arrays are copied to and from these boxes by index, so the order must stay in step
		/// with the ini key order.
		/// </summary>
		System.Windows.Forms.TextBox[] atxtMail;	//メール設定(SMTPサーバ、ポート、送信者、宛先1〜3、件名の順)

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numericUpDown2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown numericUpDown3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox checkBox2;
		private System.Windows.Forms.CheckBox checkBox3;
		private System.Windows.Forms.CheckBox checkBox4;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.CheckBox checkBox5;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox checkBox6;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textBox3;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox textBox4;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox textBox5;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox textBox6;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox textBox7;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox textBox8;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox textBox9;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox textBox10;
		private System.Windows.Forms.CheckBox checkBox7;
		private System.Windows.Forms.CheckBox checkBox8;
		private System.Windows.Forms.CheckBox checkBox9;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;

		/// <summary>
		/// HostSettingのインスタンスを初期化します
		/// </summary>
		public HostSetting()
		{
			//画面の初期化
			InitializeComponent();

			// Index 0 is the SMTP server and index 6 the subject. The body (textBox10) is not in
			// this array and is stored in the host record instead.
			atxtMail = new System.Windows.Forms.TextBox[] { textBox3, textBox4, textBox5, textBox6, textBox7, textBox8, textBox9 };
			// The item index is the icon group: 0 for host and 1 for printer. GetData multiplies
			// it by 3.
			comboBox1.Items.AddRange(new object[] { "ホスト", "プリンタ" });
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			//部品作成
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.numericUpDown3 = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.checkBox3 = new System.Windows.Forms.CheckBox();
			this.checkBox4 = new System.Windows.Forms.CheckBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.checkBox5 = new System.Windows.Forms.CheckBox();
			this.button3 = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.checkBox6 = new System.Windows.Forms.CheckBox();
			this.label6 = new System.Windows.Forms.Label();
			this.textBox3 = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.textBox4 = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.textBox5 = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.textBox6 = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.textBox7 = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.textBox8 = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.textBox9 = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.textBox10 = new System.Windows.Forms.TextBox();
			this.checkBox7 = new System.Windows.Forms.CheckBox();
			this.checkBox8 = new System.Windows.Forms.CheckBox();
			this.checkBox9 = new System.Windows.Forms.CheckBox();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.textBox1);
			this.groupBox1.Controls.Add(this.checkBox1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.numericUpDown1);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.numericUpDown2);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.numericUpDown3);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.comboBox1);
			this.groupBox1.Location = new System.Drawing.Point(12, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(270, 170);
			this.groupBox1.Text = "ホスト";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 12);
			this.label1.Text = "アドレス";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(100, 19);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(160, 19);
			// 
			// checkBox1
			// 
			this.checkBox1.Location = new System.Drawing.Point(100, 44);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(160, 16);
			this.checkBox1.Text = "IPv6";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 70);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 12);
			this.label2.Text = "監視間隔(秒)";
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Minimum = 1;
			this.numericUpDown1.Maximum = 86400;
			this.numericUpDown1.Location = new System.Drawing.Point(100, 67);
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(80, 19);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(10, 95);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 12);
			this.label3.Text = "タイムアウト(ms)";
			// 
			// numericUpDown2
			// 
			this.numericUpDown2.Minimum = 1;
			this.numericUpDown2.Maximum = 60000;
			this.numericUpDown2.Location = new System.Drawing.Point(100, 92);
			this.numericUpDown2.Name = "numericUpDown2";
			this.numericUpDown2.Size = new System.Drawing.Size(80, 19);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(10, 120);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(80, 12);
			this.label4.Text = "送信回数";
			// 
			// numericUpDown3
			// 
			this.numericUpDown3.Minimum = 1;
			this.numericUpDown3.Maximum = 100;
			this.numericUpDown3.Location = new System.Drawing.Point(100, 117);
			this.numericUpDown3.Name = "numericUpDown3";
			this.numericUpDown3.Size = new System.Drawing.Size(80, 19);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(10, 145);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(80, 12);
			this.label5.Text = "アイコン";
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Location = new System.Drawing.Point(100, 142);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(120, 20);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.checkBox2);
			this.groupBox2.Controls.Add(this.checkBox3);
			this.groupBox2.Controls.Add(this.checkBox4);
			this.groupBox2.Controls.Add(this.textBox2);
			this.groupBox2.Controls.Add(this.checkBox5);
			this.groupBox2.Controls.Add(this.button3);
			this.groupBox2.Location = new System.Drawing.Point(12, 184);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(270, 140);
			this.groupBox2.Text = "通知";
			// 
			// checkBox2
			// 
			this.checkBox2.Location = new System.Drawing.Point(10, 20);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.Size = new System.Drawing.Size(250, 16);
			this.checkBox2.Text = "メッセージを表示する";
			// 
			// checkBox3
			// 
			this.checkBox3.Location = new System.Drawing.Point(10, 42);
			this.checkBox3.Name = "checkBox3";
			this.checkBox3.Size = new System.Drawing.Size(250, 16);
			this.checkBox3.Text = "システムエラーを表示する";
			// 
			// checkBox4
			// 
			this.checkBox4.Location = new System.Drawing.Point(10, 64);
			this.checkBox4.Name = "checkBox4";
			this.checkBox4.Size = new System.Drawing.Size(250, 16);
			this.checkBox4.Text = "関連プログラムを起動する";
			// 
			// textBox2
			// 
			this.textBox2.Location = new System.Drawing.Point(28, 84);
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new System.Drawing.Size(232, 19);
			// 
			// checkBox5
			// 
			this.checkBox5.Location = new System.Drawing.Point(10, 110);
			this.checkBox5.Name = "checkBox5";
			this.checkBox5.Size = new System.Drawing.Size(140, 16);
			this.checkBox5.Text = "メッセージを送信する";
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(160, 106);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(100, 24);
			this.button3.Text = "メッセージ設定";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.checkBox6);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.textBox3);
			this.groupBox3.Controls.Add(this.label7);
			this.groupBox3.Controls.Add(this.textBox4);
			this.groupBox3.Controls.Add(this.label8);
			this.groupBox3.Controls.Add(this.textBox5);
			this.groupBox3.Controls.Add(this.label9);
			this.groupBox3.Controls.Add(this.textBox6);
			this.groupBox3.Controls.Add(this.label10);
			this.groupBox3.Controls.Add(this.textBox7);
			this.groupBox3.Controls.Add(this.label11);
			this.groupBox3.Controls.Add(this.textBox8);
			this.groupBox3.Controls.Add(this.label12);
			this.groupBox3.Controls.Add(this.textBox9);
			this.groupBox3.Controls.Add(this.label13);
			this.groupBox3.Controls.Add(this.textBox10);
			this.groupBox3.Controls.Add(this.checkBox7);
			this.groupBox3.Controls.Add(this.checkBox8);
			this.groupBox3.Controls.Add(this.checkBox9);
			this.groupBox3.Location = new System.Drawing.Point(294, 8);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(290, 316);
			this.groupBox3.Text = "メール";
			// 
			// checkBox6
			// 
			this.checkBox6.Location = new System.Drawing.Point(10, 20);
			this.checkBox6.Name = "checkBox6";
			this.checkBox6.Size = new System.Drawing.Size(250, 16);
			this.checkBox6.Text = "メールを送信する";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(10, 45);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(80, 12);
			this.label6.Text = "SMTPサーバ";
			// 
			// textBox3
			// 
			this.textBox3.Location = new System.Drawing.Point(100, 42);
			this.textBox3.Name = "textBox3";
			this.textBox3.Size = new System.Drawing.Size(180, 19);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(10, 70);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(80, 12);
			this.label7.Text = "ポート";
			// 
			// textBox4
			// 
			this.textBox4.Location = new System.Drawing.Point(100, 67);
			this.textBox4.Name = "textBox4";
			this.textBox4.Size = new System.Drawing.Size(60, 19);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(10, 95);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(80, 12);
			this.label8.Text = "送信者";
			// 
			// textBox5
			// 
			this.textBox5.Location = new System.Drawing.Point(100, 92);
			this.textBox5.Name = "textBox5";
			this.textBox5.Size = new System.Drawing.Size(180, 19);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(10, 120);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(80, 12);
			this.label9.Text = "宛先1";
			// 
			// textBox6
			// 
			this.textBox6.Location = new System.Drawing.Point(100, 117);
			this.textBox6.Name = "textBox6";
			this.textBox6.Size = new System.Drawing.Size(180, 19);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(10, 145);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(80, 12);
			this.label10.Text = "宛先2";
			// 
			// textBox7
			// 
			this.textBox7.Location = new System.Drawing.Point(100, 142);
			this.textBox7.Name = "textBox7";
			this.textBox7.Size = new System.Drawing.Size(180, 19);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(10, 170);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(80, 12);
			this.label11.Text = "宛先3";
			// 
			// textBox8
			// 
			this.textBox8.Location = new System.Drawing.Point(100, 167);
			this.textBox8.Name = "textBox8";
			this.textBox8.Size = new System.Drawing.Size(180, 19);
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(10, 195);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(80, 12);
			this.label12.Text = "件名";
			// 
			// textBox9
			// 
			this.textBox9.Location = new System.Drawing.Point(100, 192);
			this.textBox9.Name = "textBox9";
			this.textBox9.Size = new System.Drawing.Size(180, 19);
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(10, 220);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(80, 12);
			this.label13.Text = "本文";
			// 
			// textBox10
			// 
			this.textBox10.Multiline = true;
			this.textBox10.AcceptsReturn = true;
			this.textBox10.Location = new System.Drawing.Point(100, 217);
			this.textBox10.Name = "textBox10";
			this.textBox10.Size = new System.Drawing.Size(180, 40);
			// 
			// checkBox7
			// 
			this.checkBox7.Location = new System.Drawing.Point(10, 264);
			this.checkBox7.Name = "checkBox7";
			this.checkBox7.Size = new System.Drawing.Size(270, 16);
			this.checkBox7.Text = "システムエラー時に送信する";
			// 
			// checkBox8
			// 
			this.checkBox8.Location = new System.Drawing.Point(10, 282);
			this.checkBox8.Name = "checkBox8";
			this.checkBox8.Size = new System.Drawing.Size(270, 16);
			this.checkBox8.Text = "監視開始時に送信する";
			// 
			// checkBox9
			// 
			this.checkBox9.Location = new System.Drawing.Point(10, 300);
			this.checkBox9.Name = "checkBox9";
			this.checkBox9.Size = new System.Drawing.Size(270, 14);
			this.checkBox9.Text = "毎正時に送信する";
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(425, 332);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(78, 32);
			this.button1.Text = "設定";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.Location = new System.Drawing.Point(506, 332);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(78, 32);
			this.button2.Text = "キャンセル";
			// 
			// HostSetting
			// 
			this.AcceptButton = this.button1;
			this.CancelButton = this.button2;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(596, 376);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.button2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HostSetting";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ホスト設定";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		//ホストの値を画面に設定する
		public unsafe void SetData(MyHostStruct* host, string[] ipList, string[] asMail, string[] asList, string sMessage)
		{
			textBox1.Text = Module1.GetString(host->sHostAddress);
			checkBox1.Checked = host->nPingType != 0;
			// NumericUpDown.Value throws ArgumentOutOfRangeException for a value outside its range
			// (1 to 86400 here), and the same applies to the timeout and count below.
			numericUpDown1.Value = host->nMonitorInterval;
			numericUpDown2.Value = host->nTimeoutLimit;
			numericUpDown3.Value = host->nPingCount;
			// Each group spans three icons (normal, timeout, down), so nIconNormal 3 selects item
			// 1.
			comboBox1.SelectedIndex = host->nIconNormal / 3;
			checkBox2.Checked = host->bComErrMessage;
			checkBox3.Checked = host->bSysErrMessage;
			checkBox4.Checked = host->bComErrApr;
			textBox2.Text = Module1.GetString(host->sAprPath);
			checkBox5.Checked = host->bComErrSendMessage;
			checkBox6.Checked = host->bMailEnable;
			textBox10.Text = Module1.GetString(host->sMailBody);
			checkBox7.Checked = host->bSysErrMail;
			checkBox8.Checked = host->bStartMail;
			checkBox9.Checked = host->bClockMail;
			// asMail must hold at least seven entries, one per text box.
			for (int i = 0; i < atxtMail.Length; i++) {
				atxtMail[i].Text = asMail[i];
			}
			// The arrays are kept by reference, not copied.
			asIPList = ipList;
			asMesList = asList;
			sMes = sMessage;
		}

		//画面の値をホストに写す
		public unsafe void GetData(MyHostStruct* host)
		{
			// ReplaceString frees the old unmanaged string and returns a new one, so any earlier
			// copy of this pointer is no longer usable afterwards.
			host->sHostAddress = MyIO.ReplaceString(host->sHostAddress, textBox1.Text);
			// 0 means IPv4 and 1 means IPv6, which is how GetProperty labels it.
			host->nPingType = checkBox1.Checked ? 1 : 0;
			host->nMonitorInterval = (int)numericUpDown1.Value;
			host->nTimeoutLimit = (int)numericUpDown2.Value;
			host->nPingCount = (int)numericUpDown3.Value;
			// With printer selected (index 1) the icons become 3, 4 and 5, and the current icon
			// resets to the normal one.
			host->nIconNormal = comboBox1.SelectedIndex * 3;
			host->nIconTimeOut = host->nIconNormal + 1;
			host->nIconDown = host->nIconNormal + 2;
			host->nIconNow = host->nIconNormal;
			host->bComErrMessage = checkBox2.Checked;
			host->bSysErrMessage = checkBox3.Checked;
			host->bComErrApr = checkBox4.Checked;
			host->sAprPath = MyIO.ReplaceString(host->sAprPath, textBox2.Text);
			host->bComErrSendMessage = checkBox5.Checked;
			host->bMailEnable = checkBox6.Checked;
			host->sMailBody = MyIO.ReplaceString(host->sMailBody, textBox10.Text);
			host->bSysErrMail = checkBox7.Checked;
			host->bStartMail = checkBox8.Checked;
			host->bClockMail = checkBox9.Checked;
		}

		//メール設定を取得する
		public string[] GetMailData()
		{
			// Returns a new array in atxtMail order, with the subject at index 6.
			string[] asMail = new string[atxtMail.Length];
			for (int i = 0; i < atxtMail.Length; i++) {
				asMail[i] = atxtMail[i].Text;
			}
			return asMail;
		}

		//メッセージ送信先リストを取得する
		public string[] GetMesList()
		{
			return asMesList;
		}

		//メッセージ本文を取得する
		public string GetMessage()
		{
			return sMes;
		}

		//設定ボタン処理
		private void button1_Click(object sender, System.EventArgs e)
		{
			//入力に誤りがなければ画面を閉じる(Monoでは結果を設定するとすぐに閉じる)
			if (CheckAddress()) {
				// Setting DialogResult closes the modal dialog. When the check fails the dialog
				// stays open with the address selected.
				DialogResult = DialogResult.OK;
			}
		}

		//メッセージ設定ボタン処理
		private void button3_Click(object sender, System.EventArgs e)
		{
			// The nested dialog gets the current IPv6 checkbox state, not the saved one.
			MessageSetting ms = new MessageSetting();
			ms.SetIPv6Flg(checkBox1.Checked);
			ms.SetDestList(asMesList);
			ms.SetMessage(sMes);
			if (ms.ShowDialog() == DialogResult.OK) {
				// The edited list and text are kept here only on OK. They reach the ini file only
				// when the caller saves them.
				asMesList = ms.GetDestList();
				sMes = ms.GetMessage();
			}
			ms.Dispose();
		}

		//アドレス入力チェック
		private bool CheckAddress()
		{
			// The checks run in order (empty, then invalid, then duplicate), and the first failure
			// sets the message.
			string sError = null;
			MyIO mi = new MyIO();

			if (textBox1.Text == string.Empty) {
				sError = "IPアドレスが未入力です";
			}
			else if (mi.IPAddressCheck(textBox1.Text, checkBox1.Checked ? 1 : 0) == false) {
				sError = "IPアドレスが不正です";
			}
			else if (Array.IndexOf(asIPList, textBox1.Text) >= 0) {
				sError = "IPアドレスが重複しています";
			}
			mi.Dispose();

			if (sError != null) {
				textBox1.SelectAll();
				textBox1.Focus();
				MessageBox.Show(sError, "エラー");
				return false;
			}
			return true;
		}
	}
}
