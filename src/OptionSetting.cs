/*
 * Dialog for editing the program options. Before showing it, the caller copies a MyOptionStruct
 * into the controls with SetOption. If the dialog closes with OK, the caller copies the controls
 * back with GetOption. Both methods must map the same controls to the same fields, so a field
 * added to one must be added to the other. The Setting button returns OK and the Cancel button
 * returns Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace HostSonar
{
	/// <summary>
	/// オプション設定フォームクラス
	/// </summary>
	public class OptionSetting : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.CheckBox checkBox2;
		private System.Windows.Forms.CheckBox checkBox3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.CheckBox checkBox4;
		private System.Windows.Forms.CheckBox checkBox5;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown numericUpDown2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;

		/// <summary>
		/// OptionSettingのインスタンスを初期化します
		/// </summary>
		public OptionSetting()
		{
			//画面の初期化
			InitializeComponent();
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			//部品作成
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.checkBox3 = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.checkBox4 = new System.Windows.Forms.CheckBox();
			this.checkBox5 = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// checkBox1
			// 
			this.checkBox1.Location = new System.Drawing.Point(12, 12);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(260, 16);
			this.checkBox1.Text = "タスクトレイに格納する";
			// 
			// checkBox2
			// 
			this.checkBox2.Location = new System.Drawing.Point(12, 34);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.Size = new System.Drawing.Size(260, 16);
			this.checkBox2.Text = "ウィンドウの位置を記憶する";
			// 
			// checkBox3
			// 
			this.checkBox3.Location = new System.Drawing.Point(12, 56);
			this.checkBox3.Name = "checkBox3";
			this.checkBox3.Size = new System.Drawing.Size(260, 16);
			this.checkBox3.Text = "ウィンドウのサイズを記憶する";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 83);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 12);
			this.label1.Text = "簡易ログの行数";
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Minimum = 1;
			this.numericUpDown1.Maximum = 1000;
			this.numericUpDown1.Location = new System.Drawing.Point(160, 80);
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(80, 19);
			// 
			// checkBox4
			// 
			this.checkBox4.Location = new System.Drawing.Point(12, 108);
			this.checkBox4.Name = "checkBox4";
			this.checkBox4.Size = new System.Drawing.Size(260, 16);
			this.checkBox4.Text = "ログファイルを記録する";
			// 
			// checkBox5
			// 
			this.checkBox5.Location = new System.Drawing.Point(12, 130);
			this.checkBox5.Name = "checkBox5";
			this.checkBox5.Size = new System.Drawing.Size(260, 16);
			this.checkBox5.Text = "システムエラーを記録する";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 157);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 12);
			this.label2.Text = "ログファイルのサイズ(KB)";
			// 
			// numericUpDown2
			// 
			this.numericUpDown2.Minimum = 1;
			this.numericUpDown2.Maximum = 1000000;
			this.numericUpDown2.Location = new System.Drawing.Point(160, 154);
			this.numericUpDown2.Name = "numericUpDown2";
			this.numericUpDown2.Size = new System.Drawing.Size(80, 19);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 182);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(120, 12);
			this.label3.Text = "ログフォルダ";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(12, 198);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(260, 19);
			// 
			// button1
			// 
			this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button1.Location = new System.Drawing.Point(113, 228);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(78, 32);
			this.button1.Text = "設定";
			// 
			// button2
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.Location = new System.Drawing.Point(194, 228);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(78, 32);
			this.button2.Text = "キャンセル";
			// 
			// OptionSetting
			// 
			this.AcceptButton = this.button1;
			this.CancelButton = this.button2;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 272);
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.checkBox2);
			this.Controls.Add(this.checkBox3);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.numericUpDown1);
			this.Controls.Add(this.checkBox4);
			this.Controls.Add(this.checkBox5);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.numericUpDown2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.button2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionSetting";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "オプション";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		//オプションの値を画面に設定する
		public unsafe void SetOption(MyOptionStruct* op)
		{
			checkBox1.Checked = op->t_bar_flg;
			checkBox2.Checked = op->win_labelposmemory_flg;
			checkBox3.Checked = op->win_sizelabelmemory_flg;
			// Assigning NumericUpDown.Value outside its 1 to 1000 range throws
			// ArgumentOutOfRangeException, so a zero from an unset struct fails here.
			numericUpDown1.Value = op->log_max_num;
			checkBox4.Checked = op->log_flg;
			checkBox5.Checked = op->log_system_flg;
			// The same rule holds here with the range 1 to 1000000 KB.
			numericUpDown2.Value = op->log_size;
			// The folder text is read from the log_path buffer, passed as the address of its first
			// element.
			textBox1.Text = Module1.GetString(&(op->log_path.mc[0]));
		}

		//画面の値をオプションに写す
		public unsafe void GetOption(MyOptionStruct* op)
		{
			op->t_bar_flg = checkBox1.Checked;
			op->win_labelposmemory_flg = checkBox2.Checked;
			op->win_sizelabelmemory_flg = checkBox3.Checked;
			// The decimal value is cast back to int; the control's range keeps it within int.
			op->log_max_num = (int)numericUpDown1.Value;
			op->log_flg = checkBox4.Checked;
			op->log_system_flg = checkBox5.Checked;
			op->log_size = (int)numericUpDown2.Value;
			// The text box content is written into the 1024-element log_path buffer through its
			// first element.
			Module1.SetString(&(op->log_path.mc[0]), textBox1.Text);
		}
	}
}
