/*
 * A modal dialog that edits a list of destination addresses, each with a check mark, plus a
 * message body, and validates every address before it enters the list. SetIPv6Flg chooses IPv4 or
 * IPv6 rules. SetDestList and SetMessage load the form, and GetDestList and GetMessage read it
 * back in the same "address,flag" shape. The Add and Change buttons and leaving the address box
 * all run CheckIPAddress, which rewrites a valid IPv4 entry into normalized form. The OK button or
 * Enter accepts a completely empty form, but otherwise needs at least one address and a body.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace HostSonar
{
	/// <summary>
	/// メッセージ設定フォームクラス
	/// </summary>
	public class MessageSetting : System.Windows.Forms.Form
	{
		/// <summary>
		/// Selects the branch CheckIPAddress takes: false for dotted IPv4, true for colon-separated
		/// IPv6. It starts false and changes only through SetIPv6Flg.
		/// </summary>
		bool bIPv6_flg;

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckedListBox checkedListBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button button5;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button1;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// MessageSettingのインスタンスを初期化します
		/// </summary>
		public MessageSetting()
		{
			//
			// InitializeComponent の呼び出しの必要があります。
			//
			//画面の初期化
			InitializeComponent();

			//IPv6フラグをクリア
			bIPv6_flg = false;
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The finally block disposes the base form even if disposing the designer container
			// throws.
			try
			{
				if( disposing )
					if (components != null)
					{
						components.Dispose();
					}

			}
			finally{
				base.Dispose( disposing );
			}
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			//デザイナーに必要な一時変数
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageSetting));

			//部品作成
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.button5 = new System.Windows.Forms.Button();
			this.button4 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.button2 = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.checkedListBox1);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.textBox1);
			this.groupBox1.Controls.Add(this.button5);
			this.groupBox1.Controls.Add(this.button4);
			this.groupBox1.Controls.Add(this.button3);
			this.groupBox1.Location = new System.Drawing.Point(12, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(263, 231);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "送信先リスト";
			// 
			// checkedListBox1
			// 
			this.checkedListBox1.FormattingEnabled = true;
			this.checkedListBox1.Location = new System.Drawing.Point(6, 18);
			this.checkedListBox1.Name = "checkedListBox1";
			this.checkedListBox1.Size = new System.Drawing.Size(246, 144);
			this.checkedListBox1.TabIndex = 0;
			this.checkedListBox1.SelectedIndexChanged += new System.EventHandler(this.checkedListBox1_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 171);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 12);
			this.label1.TabIndex = 2;
			this.label1.Text = "送信先";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(57, 168);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(195, 19);
			this.textBox1.TabIndex = 1;
			this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
			// 
			// button5
			// 
			this.button5.Location = new System.Drawing.Point(177, 193);
			this.button5.Name = "button5";
			this.button5.Size = new System.Drawing.Size(78, 32);
			this.button5.TabIndex = 4;
			this.button5.Text = "削除";
			this.button5.UseVisualStyleBackColor = true;
			this.button5.Click += new System.EventHandler(this.button5_Click);
			// 
			// button4
			// 
			this.button4.Location = new System.Drawing.Point(93, 193);
			this.button4.Name = "button4";
			this.button4.Size = new System.Drawing.Size(78, 32);
			this.button4.TabIndex = 3;
			this.button4.Text = "変更";
			this.button4.UseVisualStyleBackColor = true;
			this.button4.Click += new System.EventHandler(this.button4_Click);
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(6, 193);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(78, 32);
			this.button3.TabIndex = 2;
			this.button3.Text = "追加";
			this.button3.UseVisualStyleBackColor = true;
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(292, 11);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(29, 12);
			this.label2.TabIndex = 8;
			this.label2.Text = "本文";
			// 
			// textBox2
			// 
			this.textBox2.Location = new System.Drawing.Point(294, 26);
			this.textBox2.Multiline = true;
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new System.Drawing.Size(277, 174);
			this.textBox2.TabIndex = 1;
			// 
			// button2
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.Location = new System.Drawing.Point(493, 207);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(78, 32);
			this.button2.TabIndex = 3;
			this.button2.Text = "キャンセル";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(412, 207);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(78, 32);
			this.button1.TabIndex = 2;
			this.button1.Text = "設定";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// MessageSetting
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(583, 251);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBox2);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MessageSetting";
			this.Text = "メッセージ設定";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MessageSetting_KeyDown);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region 送信先リストボタンイベント処理
		//追加ボタン処理
		private void button3_Click(object sender, System.EventArgs e) {
			AddList();
		}
		//変更ボタン処理
		private void button4_Click(object sender, System.EventArgs e) {
			UpdateList();
		}
		//削除ボタン処理
		private void button5_Click(object sender, System.EventArgs e) {
			DeleteList();
		}
		#endregion

		#region 設定キャンセルボタンイベント処理
		//設定ボタン処理
		private void button1_Click(object sender, System.EventArgs e)
		{
			// The result is set only after the checks, because under Mono setting it on a modal
			// form closes the form at once. If both the list and the body are empty, the dialog
			// closes with OK and no error is shown.
			if (!NotEntryCheck()) {
				// When only some input is given, a failed check leaves the dialog open for
				// correction.
				if (!CheckMessage()) {
					//画面を閉じない
					return;
				}
			}
			DialogResult = DialogResult.OK;
		}
		//キャンセルボタン処理
		private void button2_Click(object sender, System.EventArgs e) {
		}
		#endregion

		#region メッセージ設定入力チェック処理
		//メッセージ設定入力チェック
		private bool CheckMessage() {
			//正常フラグ
			bool bCheck;

			// The list is tested first, so when both are missing only the address error appears.
			// Check marks are ignored here, so any item, checked or not, passes.
			if (checkedListBox1.Items.Count <= 0) {
				//入力されていない場合
				MessageBox.Show("アドレスが登録されていません", "エラー");
				bCheck = false;
			}
			else if (textBox2.Text==string.Empty) {
				//入力されていない場合
				MessageBox.Show("本文が未入力です", "エラー");
				bCheck = false;
			}
			else {
				//正常
				bCheck = true;
			}
			//正常フラグを返す
			return bCheck;					
		}
		#endregion

		//送信先リスト追加処理
		private void AddList() {
			// i outlives the loop. It equals Items.Count only when no duplicate ended the loop
			// early, and the test below depends on that.
			int i;

			if (textBox1.Text==string.Empty) {
				//送信先が未入力の場合
				textBox1.SelectAll();
				textBox1.Focus();
				MessageBox.Show("IPアドレスが未入力です", "エラー");
			}
			else if (CheckIPAddress(textBox1.Text, true)!=false) {
				//リストに送信先を登録
				for (i=0; i<checkedListBox1.Items.Count; i++) {
					//同一ホストが無いかチェックする
					if (textBox1.Text==checkedListBox1.Items[i].ToString()) {
						textBox1.SelectAll();
						textBox1.Focus();
						MessageBox.Show("IPアドレスが重複しています", "エラー");
						break;
					}
				}
				//エラーの無かった場合
				if (i>=checkedListBox1.Items.Count) {
					checkedListBox1.Items.Add(textBox1.Text);
					checkedListBox1.SetItemCheckState(checkedListBox1.Items.Count-1, CheckState.Checked);
				}
			}
		}

		//送信先リスト変更処理
		private void UpdateList() {
			int i;

			//リストが0個より大きく選択されている場合
			if (checkedListBox1.Items.Count>0 && checkedListBox1.SelectedIndex>=0) {
				//テキストボックスが未入力の場合
				if (textBox1.Text==string.Empty) {
					textBox1.SelectAll();
					textBox1.Focus();
					MessageBox.Show("IPアドレスが未入力です", "エラー");
				}
				//入力されていれば
				else if (CheckIPAddress(textBox1.Text, true)!=false) {
					//リストに送信先を登録
					for (i=0; i<checkedListBox1.Items.Count; i++) {
						//同一ホストが無いかチェックする
						if (i!=checkedListBox1.SelectedIndex && textBox1.Text==checkedListBox1.Items[i].ToString()) {
							textBox1.SelectAll();
							textBox1.Focus();
							MessageBox.Show("IPアドレスが重複しています", "エラー");
							break;
						}
					}
					//エラーの無かった場合
					if (i>=checkedListBox1.Items.Count) {
						// The duplicate test skipped the selected index, so saving an entry
						// unchanged is allowed. The item is replaced in place and keeps its
						// position.
						checkedListBox1.Items[checkedListBox1.SelectedIndex] = textBox1.Text;
					}
				}
			}
		}

		//送信先リスト削除処理
		private void DeleteList() {
			//リストが0個より大きく選択されている場合
			if (checkedListBox1.Items.Count>0 && checkedListBox1.SelectedIndex>=0) {
				//削除確認
				if (MessageBox.Show("削除しますか？", "確認", MessageBoxButtons.YesNo)==DialogResult.Yes) {
					//リストから削除
					checkedListBox1.Items.Remove(checkedListBox1.SelectedItem);
				}
			}
		}

		//文字列を数値型に変換して直す処理
		private string MyStrInt(string str) {
			// Parsing and printing again drops leading zeros, so "007" becomes "7".
			int num=int.Parse(str);
			string strrt = num.ToString();
			return strrt;
		}
		//IPアドレスを見やすい形式に直す処理
		private string ConvertFormat(string strIP) {
			string[] strWD = strIP.Split(new char[] {'.'});
			string strRT = MyStrInt(strWD[0])+"."+MyStrInt(strWD[1])+"."+MyStrInt(strWD[2])+"."+MyStrInt(strWD[3]);
			
			return strRT;
		}

		//IPアドレス入力チェック
		private bool CheckIPAddress(string strIP, bool flg) {
			// Returns true when strIP is valid for the current mode. On failure it shows one error
			// box. bRT starts true and each failed test only clears it, so later tests still run
			// but cannot set it back.
			int i;
			bool bRT=true;

			string[] str_token1;
			string[] str_o;
			string[] str_c;
			string[] ip_str;

			char[] ip_c;
			// Counts empty interior IPv6 blocks. A second one fails, so "::" may appear at most
			// once.
			int ai=0;

			//IPv6でない場合
			if (bIPv6_flg==false) {
				//バイトチェック
				for (i=0;i<strIP.Length;i++) {
					//数値部分か
					if (strIP[i]<'0' || strIP[i]>'9') {
						//記号部分か？
						if (strIP[i]!='.') {
							//いずれにも一致しない場合;
							bRT=false;
							break;
						}
					}
				}

				//全体の長さチェック 7…'.'が３文字＋数１文字＝７ 15…'.'が３文字＋最大数１２文字＝１５
				if (strIP.Length>15) {
					//長さが１６以上−＞エラーにする
					bRT=false;
				}

				//数値型に変換するための処理
				str_token1 = strIP.Split(new char[] {'.'});
				//１バイト目から数値化できるか？
				if (str_token1.Length==4 && bRT==true) {
					//0バイト目から
					//0より小さいか？255より大きいか
					try {
						// Both loops run inside the try, so an int.Parse that throws lands in the
						// catch and fails the address.
						for (i=0;i<4;i++) {
							//未入力部分はエラーにする
							if (str_token1[i]==string.Empty) {
								bRT=false;
								break;
							}
						}
						for (i=0;i<4;i++) {
							//数値 OR Error
							int ip;
							ip=int.Parse(str_token1[i]);
							if (ip<0 || ip>255) {
								bRT=false;
								break;
							}
						}
						//正常ならば
						if (bRT==true) {
							//表示されているIPアドレスの文字列の書式を変更する
							textBox1.Text = ConvertFormat(strIP);
						}
					}
					catch {
						bRT=false;
					}
				}
				else {
					// Three or five parts, such as "1.2.3" or "1.2.3.4.5", end here, and so does a
					// bad character found earlier.
					bRT=false;
				}
			}
				//IPv6のバイト数チェック処理
			else {
				//'%'で切り出す
				str_o = new string[]{"%"};
				ip_str = textBox1.Text.Split(str_o, StringSplitOptions.None);
                    
				//':'でブロックに切り出す
				str_c = new string[]{":"};
				// This branch reads the text before the first '%'. "fe80::1%eth0" splits into
				// {"fe80","","1"}, which is one empty block and passes. More than one empty block
				// between the first and the last one fails.
				str_token1 = ip_str[0].Split(str_c, StringSplitOptions.None);
				//８ブロック以下か？（１〜８ブロック)
				if (str_token1.Length<=8) {
					// The first and last blocks are skipped because a leading or trailing "::"
					// leaves an empty block there. "::1" splits into {"","","1"}, which has one
					// empty interior block and passes.
					ai=0;
					//先頭と最終ブロック以外で空のブロックを数える
					for (i=1; i<str_token1.Length-1; i++) {
						//空のブロック数をカウントする
						if (str_token1[i]==string.Empty) {
							ai++;
							if (ai>1) {
								//2 個以上ある場合、エラーにする。
								bRT=false;							
							}
						}
					}

					// Every block is checked for hex digits, in either case.
					foreach (string str_block in str_token1) {
						// ToLower lets "FE80" and "fe80" pass the same test. An empty block has no
						// characters and passes.
						ip_c = str_block.ToLower().ToCharArray();

						//ブロックが4文字以下である場合
						if (ip_c.Length<=4) {
							//ブロックの文字を確認する。
							for (i=0; i<ip_c.Length; i++) {
								//数値部分か？
								if (ip_c[i]<'0' || ip_c[i]>'9') {
									//文字か？
									if (ip_c[i]<'a' || ip_c[i]>'f') {
										//異常ならハズレ
										bRT=false;
										break;
									}
								}
							}
						}
						else {
							//４文字より大きい場合エラーにする。
							bRT=false;
						}
					}
				}
				else {
					//ブロック数が８を超える場合エラーにする（ブロック数エラー）
					bRT=false;
				}
			}
			//エラーチェック
			if (bRT==false) {
				// flg is false only for the Leave check, so focus is not pulled back into the box
				// there. The error box appears in both cases.
				if (flg==true) {
					textBox1.Focus();
					textBox1.SelectAll();
				}
				MessageBox.Show("IPアドレスが不正です", "エラー");
				return false;
			}
			return true;
		}

		//リストが選択された場合
		private void checkedListBox1_SelectedIndexChanged(object sender, System.EventArgs e) {
			//リストが選択されている場合
			if (checkedListBox1.SelectedIndex>=0) {
				//テキストボックスに反映
				textBox1.Text=(string)checkedListBox1.Items[checkedListBox1.SelectedIndex];
			}
		}

		//選択から解放
		private void textBox1_Leave(object sender, System.EventArgs e) {
			//設定ボタン、キャンセルボタン、追加ボタン、変更ボタン、削除ボタンにフォーカスがあたった場合、処理しない
			if (CheckAvoidLeave() != false) {
				//IPアドレスもメッセージ本文も何も入力されていない場合は、処理しない
				if (textBox1.Text!=string.Empty || textBox2.Text!=string.Empty) {
					// The result is ignored, so this only warns. A valid IPv4 entry is still
					// rewritten to normalized form, and Add and Change validate it again.
					CheckIPAddress(textBox1.Text, false);
				}
			}
		}

		//設定ボタン、キャンセルボタン、追加ボタン、変更ボタン、削除ボタンがフォーカスを得ている場合
		private bool CheckAvoidLeave() {
			//フォーカスがあたった場合
			if (button1.Focused != false)
				return false;
			//フォーカスがあたった場合
			if (button2.Focused != false)
				return false;
			//フォーカスがあたった場合
			if (button3.Focused != false)
				return false;
			//フォーカスがあたった場合
			if (button4.Focused != false)
				return false;
			//フォーカスがあたった場合
			if (button5.Focused != false)
				return false;
			// Returns false while any of the five buttons holds focus, so clicking a button does
			// not also trigger the Leave validation.
			return true;
		}

		//IPv6フラグを変更する場合
		public void SetIPv6Flg(bool flg) {
			//フラグを変更する
			bIPv6_flg = flg;
		}

		//送信先リストを設定する("アドレス,1"はチェックあり、"アドレス,0"はなし)
		public void SetDestList(string[] asList) {
			checkedListBox1.Items.Clear();
			foreach (string s in asList) {
				string[] asDest = s.Split(',');
				checkedListBox1.Items.Add(asDest[0], asDest[1] == "1");
			}
		}

		//送信先リストを取得する(SetDestListと同じ形式)
		public string[] GetDestList() {
			string[] asList = new string[checkedListBox1.Items.Count];
			for (int i = 0; i < asList.Length; i++) {
				asList[i] = checkedListBox1.Items[i] + (checkedListBox1.GetItemChecked(i) ? ",1" : ",0");
			}
			return asList;
		}

		//本文を設定する
		public void SetMessage(string str) {
			textBox2.Text = str;
		}

		//本文を取得する
		public string GetMessage() {
			return textBox2.Text;
		}

		//ホットキー押下に応答する
		private void MessageSetting_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			//Enter押下
			if (e.KeyCode==Keys.Return) {
				// Enter inside the multiline body inserts a new line. Elsewhere it runs the OK
				// button's checks. KeyPreview lets the form see the key before any control does.
				if (textBox2.Focused == false) {
					button1_Click(sender, e);
				}
			}
			//Esc押下
			else if (e.KeyCode==Keys.Escape) {
				// On a modal form, setting DialogResult closes it, just as the Cancel button does.
				DialogResult = DialogResult.Cancel;
			}
		}

		//すべて入力されていない場合
		private bool NotEntryCheck() {
			//ホストリストか本文の入力状態を確認する
			if (checkedListBox1.Items.Count>0) {
				// Returns true only when the list has no items and the body is empty. The OK
				// handler uses this to let an untouched form close with OK.
				return false;
			}
			else if (textBox2.Text!=string.Empty) {
				return false;
			}
			//未入力の場合
			return true;
		}
	}
}
