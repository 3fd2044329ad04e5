using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace HostSonar
{
    partial class Form1
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MyHostClass[] aryHostList = null;
        private System.Boolean bLogFlg = false;
        private System.Boolean bLogSystemFlg = false;
        private string sLogPath = null;
        private System.Int32 nLogType = 0;

        
        private unsafe MyOptionStruct* my_option;


        //メインフォームを使用しているかどうか
        private static unsafe MyHostStruct* host_thread;
        private static System.Int32 thread_port_num;
        private unsafe MyIconStruct* my_icon;

        private System.Int32 HostSonarMode = 0;
        private System.Boolean HostSonarCheckFlg = false;

        private System.Int32 split_v = 0;
        private System.Int32 split_h = 0;

        private System.Int32 nLogNum = 0;
        private System.Int32 nWinState = 0;

        /// <summary> 
        /// 使用されているリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false です。</param>
        protected override void Dispose(System.Boolean disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private void ReleaseResources()
        {
            aryHostList = null;
            if (components != null)
            {
                components.Dispose();
            }
        }
        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.ファイルFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.終了XToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.編集EToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.リストの更新UToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.監視の停止ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.オプションOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ホストHToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.追加AToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.修正UToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.削除DToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ヘルプHToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.バージョン情報AToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.修正するToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.削除するToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.MyTimer = new System.Windows.Forms.Timer(this.components);
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.監視の停止ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hostToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.終了XToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.label2 = new System.Windows.Forms.Label();
            this.notifyIcon2 = new System.Windows.Forms.NotifyIcon(this.components);
            this.lstvProperty = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.listView1 = new System.Windows.Forms.ListView();
            this.label3 = new System.Windows.Forms.Label();
            this.lstvLog = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ファイルFToolStripMenuItem,
            this.編集EToolStripMenuItem,
            this.ホストHToolStripMenuItem,
            this.ヘルプHToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(724, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // ファイルFToolStripMenuItem
            // 
            this.ファイルFToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.終了XToolStripMenuItem});
            this.ファイルFToolStripMenuItem.Name = "ファイルFToolStripMenuItem";
            this.ファイルFToolStripMenuItem.Size = new System.Drawing.Size(66, 20);
            this.ファイルFToolStripMenuItem.Text = "ファイル(&F)";
            // 
            // 終了XToolStripMenuItem
            // 
            this.終了XToolStripMenuItem.Name = "終了XToolStripMenuItem";
            this.終了XToolStripMenuItem.Size = new System.Drawing.Size(109, 22);
            this.終了XToolStripMenuItem.Text = "終了(&X)";
            this.終了XToolStripMenuItem.Click += new System.EventHandler(this.終了XToolStripMenuItem_Click);
            // 
            // 編集EToolStripMenuItem
            // 
            this.編集EToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.リストの更新UToolStripMenuItem,
            this.監視の停止ToolStripMenuItem1,
            this.toolStripSeparator1,
            this.オプションOToolStripMenuItem});
            this.編集EToolStripMenuItem.Name = "編集EToolStripMenuItem";
            this.編集EToolStripMenuItem.Size = new System.Drawing.Size(56, 20);
            this.編集EToolStripMenuItem.Text = "編集(&E)";
            // 
            // リストの更新UToolStripMenuItem
            // 
            this.リストの更新UToolStripMenuItem.Name = "リストの更新UToolStripMenuItem";
            this.リストの更新UToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.リストの更新UToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.リストの更新UToolStripMenuItem.Text = "リストの更新(&U)";
            this.リストの更新UToolStripMenuItem.Click += new System.EventHandler(this.リストの更新UToolStripMenuItem_Click);
            // 
            // 監視の停止ToolStripMenuItem1
            // 
            this.監視の停止ToolStripMenuItem1.Name = "監視の停止ToolStripMenuItem1";
            this.監視の停止ToolStripMenuItem1.ShortcutKeys = System.Windows.Forms.Keys.F6;
            this.監視の停止ToolStripMenuItem1.Size = new System.Drawing.Size(162, 22);
            this.監視の停止ToolStripMenuItem1.Text = "監視の停止(&S)";
            this.監視の停止ToolStripMenuItem1.Click += new System.EventHandler(this.監視の停止ToolStripMenuItem1_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(159, 6);
            // 
            // オプションOToolStripMenuItem
            // 
            this.オプションOToolStripMenuItem.Name = "オプションOToolStripMenuItem";
            this.オプションOToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.オプションOToolStripMenuItem.Text = "オプション(&O)";
            this.オプションOToolStripMenuItem.Click += new System.EventHandler(this.オプションOToolStripMenuItem_Click);
            // 
            // ホストHToolStripMenuItem
            // 
            this.ホストHToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.追加AToolStripMenuItem,
            this.修正UToolStripMenuItem,
            this.削除DToolStripMenuItem});
            this.ホストHToolStripMenuItem.Name = "ホストHToolStripMenuItem";
            this.ホストHToolStripMenuItem.Size = new System.Drawing.Size(59, 20);
            this.ホストHToolStripMenuItem.Text = "ホスト(&S)";
            this.ホストHToolStripMenuItem.DropDownOpening += new System.EventHandler(this.ホストHToolStripMenuItem_DropDownOpening);
            // 
            // 追加AToolStripMenuItem
            // 
            this.追加AToolStripMenuItem.Name = "追加AToolStripMenuItem";
            this.追加AToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.追加AToolStripMenuItem.Text = "追加(&A)";
            this.追加AToolStripMenuItem.Click += new System.EventHandler(this.追加AToolStripMenuItem_Click);
            // 
            // 修正UToolStripMenuItem
            // 
            this.修正UToolStripMenuItem.Name = "修正UToolStripMenuItem";
            this.修正UToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.修正UToolStripMenuItem.Text = "変更(&U)";
            this.修正UToolStripMenuItem.Click += new System.EventHandler(this.修正UToolStripMenuItem_Click);
            // 
            // 削除DToolStripMenuItem
            // 
            this.削除DToolStripMenuItem.Name = "削除DToolStripMenuItem";
            this.削除DToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.削除DToolStripMenuItem.Text = "削除(&D)";
            this.削除DToolStripMenuItem.Click += new System.EventHandler(this.削除DToolStripMenuItem_Click);
            // 
            // ヘルプHToolStripMenuItem
            // 
            this.ヘルプHToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.バージョン情報AToolStripMenuItem});
            this.ヘルプHToolStripMenuItem.Name = "ヘルプHToolStripMenuItem";
            this.ヘルプHToolStripMenuItem.Size = new System.Drawing.Size(62, 20);
            this.ヘルプHToolStripMenuItem.Text = "ヘルプ(&H)";
            // 
            // バージョン情報AToolStripMenuItem
            // 
            this.バージョン情報AToolStripMenuItem.Name = "バージョン情報AToolStripMenuItem";
            this.バージョン情報AToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.バージョン情報AToolStripMenuItem.Text = "バージョン情報(&A)";
            this.バージョン情報AToolStripMenuItem.Click += new System.EventHandler(this.バージョン情報AToolStripMenuItem_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.修正するToolStripMenuItem,
            this.削除するToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 92);
            this.contextMenuStrip1.Text = "削除する";
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItem1.Text = "追加する";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // 修正するToolStripMenuItem
            // 
            this.修正するToolStripMenuItem.Name = "修正するToolStripMenuItem";
            this.修正するToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.修正するToolStripMenuItem.Text = "変更する";
            this.修正するToolStripMenuItem.Click += new System.EventHandler(this.修正するToolStripMenuItem_Click);
            // 
            // 削除するToolStripMenuItem
            // 
            this.削除するToolStripMenuItem.Name = "削除するToolStripMenuItem";
            this.削除するToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.削除するToolStripMenuItem.Text = "削除する";
            this.削除するToolStripMenuItem.Click += new System.EventHandler(this.削除するToolStripMenuItem_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "ICON_HOST.bmp");
            this.imageList1.Images.SetKeyName(1, "ICON_HOST3.bmp");
            this.imageList1.Images.SetKeyName(2, "ICON_HOST2.bmp");
            this.imageList1.Images.SetKeyName(3, "ICON_PRINTER.bmp");
            this.imageList1.Images.SetKeyName(4, "ICON_PRINTER3.bmp");
            this.imageList1.Images.SetKeyName(5, "ICON_PRINTER2.bmp");
            // 
            // MyTimer
            // 
            this.MyTimer.Enabled = true;
            this.MyTimer.Interval = 1000;
            this.MyTimer.Tick += new System.EventHandler(this.MyTimer_Tick);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip2;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "HostSonar";
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.監視の停止ToolStripMenuItem,
            this.hostToolStripMenuItem,
            this.終了XToolStripMenuItem1});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(130, 70);
            this.contextMenuStrip2.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip2_Opening);
            // 
            // 監視の停止ToolStripMenuItem
            // 
            this.監視の停止ToolStripMenuItem.Name = "監視の停止ToolStripMenuItem";
            this.監視の停止ToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.監視の停止ToolStripMenuItem.Text = "監視の停止";
            this.監視の停止ToolStripMenuItem.Click += new System.EventHandler(this.監視の停止ToolStripMenuItem_Click);
            // 
            // hostToolStripMenuItem
            // 
            this.hostToolStripMenuItem.Name = "hostToolStripMenuItem";
            this.hostToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.hostToolStripMenuItem.Text = "元に戻す(&U)";
            this.hostToolStripMenuItem.Click += new System.EventHandler(this.hostToolStripMenuItem_Click);
            // 
            // 終了XToolStripMenuItem1
            // 
            this.終了XToolStripMenuItem1.Name = "終了XToolStripMenuItem1";
            this.終了XToolStripMenuItem1.Size = new System.Drawing.Size(129, 22);
            this.終了XToolStripMenuItem1.Text = "終了(&X)";
            this.終了XToolStripMenuItem1.Click += new System.EventHandler(this.終了XToolStripMenuItem1_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 3);
            this.label2.Margin = new System.Windows.Forms.Padding(3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "プロパティ";
            // 
            // notifyIcon2
            // 
            this.notifyIcon2.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon2.Icon")));
            this.notifyIcon2.Text = "HostSonar";
            // 
            // lstvProperty
            // 
            this.lstvProperty.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstvProperty.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader1});
            this.lstvProperty.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstvProperty.Location = new System.Drawing.Point(0, 21);
            this.lstvProperty.MultiSelect = false;
            this.lstvProperty.Name = "lstvProperty";
            this.lstvProperty.OwnerDraw = true;
            this.lstvProperty.Size = new System.Drawing.Size(224, 440);
            this.lstvProperty.SmallImageList = this.imageList2;
            this.lstvProperty.TabIndex = 7;
            this.lstvProperty.TileSize = new System.Drawing.Size(222, 16);
            this.lstvProperty.UseCompatibleStateImageBehavior = false;
            this.lstvProperty.View = System.Windows.Forms.View.Details;
            this.lstvProperty.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lstvProperty_DrawItem);
            this.lstvProperty.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.lstvProperty_DrawSubItem);
            // 
            // columnHeader2
            // 
            this.columnHeader2.DisplayIndex = 1;
            this.columnHeader2.Text = "プロパティ値";
            this.columnHeader2.Width = 116;
            // 
            // columnHeader1
            // 
            this.columnHeader1.DisplayIndex = 0;
            this.columnHeader1.Text = "プロパティ名";
            this.columnHeader1.Width = 102;
            // 
            // imageList2
            // 
            this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList2.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 24);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel2.Controls.Add(this.lstvProperty);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Size = new System.Drawing.Size(724, 468);
            this.splitContainer1.SplitterDistance = 487;
            this.splitContainer1.SplitterWidth = 6;
            this.splitContainer1.TabIndex = 8;
            // 
            // splitContainer2
            // 
            this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.listView1);
            this.splitContainer2.Panel1.Controls.Add(this.label3);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.lstvLog);
            this.splitContainer2.Panel2.Controls.Add(this.label1);
            this.splitContainer2.Size = new System.Drawing.Size(487, 468);
            this.splitContainer2.SplitterDistance = 264;
            this.splitContainer2.TabIndex = 3;
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.ContextMenuStrip = this.contextMenuStrip1;
            this.listView1.LargeImageList = this.imageList1;
            this.listView1.Location = new System.Drawing.Point(3, 21);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(477, 236);
            this.listView1.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView1.TabIndex = 1;
            this.listView1.TileSize = new System.Drawing.Size(140, 40);
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Tile;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 3);
            this.label3.Margin = new System.Windows.Forms.Padding(3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "ホスト一覧";
            // 
            // lstvLog
            // 
            this.lstvLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstvLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3});
            this.lstvLog.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstvLog.Location = new System.Drawing.Point(2, 21);
            this.lstvLog.Name = "lstvLog";
            this.lstvLog.Size = new System.Drawing.Size(478, 173);
            this.lstvLog.TabIndex = 10;
            this.lstvLog.UseCompatibleStateImageBehavior = false;
            this.lstvLog.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Width = 464;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Margin = new System.Windows.Forms.Padding(3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 12);
            this.label1.TabIndex = 9;
            this.label1.Text = "簡易ログ";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(724, 492);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(320, 240);
            this.Name = "Form1";
            this.Text = "HostSonarDolphin";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private void AryHostAdd(MyHostClass mhc)
        {
            System.Int32 i;
            MyHostClass[] mhc_tmp = null;

            mhc_tmp = new MyHostClass[aryHostList.Length];
            for(i=0; i<aryHostList.Length; i++)
            {
                mhc_tmp[i] = aryHostList[i];
            }

            aryHostList = null;
            aryHostList = new MyHostClass[mhc_tmp.Length+1];
            for(i=0; i<mhc_tmp.Length; i++)
            {
                aryHostList[i] = mhc_tmp[i];
            }
            aryHostList[mhc_tmp.Length] = mhc;
            mhc_tmp = null;
        }

        private void AryHostDel(MyHostClass mhc)
        {
            System.Int32 i;
            MyHostClass[] mhc_tmp = null;
            System.Int32 nCount = 0;

            mhc_tmp = new MyHostClass[aryHostList.Length - 1];
            for (i = 0; i < aryHostList.Length; i++)
            {
                if (mhc.GetIP() != aryHostList[i].GetIP())
                {
                    mhc_tmp[nCount] = aryHostList[i];
                    nCount++;
                }
            }

            aryHostList = null;
            aryHostList = new MyHostClass[mhc_tmp.Length];
            for (i = 0; i < mhc_tmp.Length; i++)
            {
                aryHostList[i] = mhc_tmp[i];
            }
            mhc_tmp = null;
        }

        private MyHostClass GetAryHost(System.String sIP)
        {
            MyHostClass mhc = null;
            System.Int32 i;
            for (i=0; i<aryHostList.Length; i++)
            {
                if (aryHostList[i].GetIP() == sIP)
                {
                    mhc = aryHostList[i];
                    break;
                }
            }
            if (i == aryHostList.Length)
            {
                mhc = aryHostList[0];
            }
            return mhc;
        }

        private void SetAryHost(MyHostClass mhc, System.String sIP)
        {
            System.Int32 i;
            for (i = 0; i < aryHostList.Length; i++)
            {
                if (aryHostList[i].GetIP() == sIP)
                {
                    aryHostList[i] = mhc;
                    break;
                }
            }
        }

        private void HostListAdd(MyHostClass mhc)
        {
            AryHostAdd(mhc);
        }

        private void HostListUpdate(MyHostClass mhc, System.String sIP)
        {
            SetAryHost(mhc, sIP);
        }

        private void HostListDel(System.String sIP)
        {
            AryHostDel(GetAryHost(sIP));
        }

        private System.Int32 GetHostList()
        {
            System.Int32 dwRet;
            dwRet = aryHostList.Length;
            return dwRet;
        }

        //リストビューに追加
        private void ListViewAdd(System.String sIP, System.Int32 icon_idx)
        {
            listView1.Items.Add(sIP);
            listView1.Items[GetListViewByIP(sIP)].ImageIndex = icon_idx;
        }

        //リスボックスの更新
        private void ListViewUpdate(System.String sIP, System.Int32 idx, System.Int32 icon_idx)
        {
            listView1.Items[idx].Text = sIP;
            listView1.Items[idx].ImageIndex = icon_idx;
            listView1.Sort();
        }

        //リストビュー削除
        private void ListViewDelete(System.Int32 idx)
        {
            listView1.Items.Remove(listView1.Items[idx]);
        }

        //リストビューからひとつ取得
        private System.Int32 GetListViewByIP(System.String sIP)
        {
            System.Int32 idx = 0;
            for (System.Int32 i = 0; i < listView1.Items.Count; i++)
            {
                if (listView1.Items[i].Text == sIP)
                {
                    idx = i;
                    break;
                }
            }
            return idx;
        }


        //イメージリストの更新
        private void HostImageUpdate(System.Windows.Forms.ImageList img)
        {
            //イメージリスト、大アイコンの更新
            imageList1.Images.Clear();
            for (int i = 0; i < img.Images.Count; i++)
            {
                imageList1.Images.Add(img.Images[i]);
            }
            //イメージリスト、小アイコンの更新
            imageList2.Images.Clear();
            for (int i = 0; i < img.Images.Count; i++)
            {
                imageList2.Images.Add(img.Images[i]);
            }
        }

        private System.String[] GetIPList(System.Boolean bUpdate, System.String sIP)
        {
            System.String[] str_rt = null;
            System.Int32 i;
            System.Int32 j = 0;

            //変更の場合、対象データは除外
            if (bUpdate)
            {
                str_rt = new System.String[listView1.Items.Count - 1];
            }
            else
            {
                str_rt = new System.String[listView1.Items.Count];
            }

            //データ格納
            for (i = 0; i < listView1.Items.Count; i++)
            {
                if (bUpdate == false)
                {
                    str_rt[j] = listView1.Items[i].Text;
                    j++;
                }
                else
                {
                    if (sIP != listView1.Items[i].Text)
                    {
                        str_rt[j] = listView1.Items[i].Text;
                        j++;
                    }
                }
            }
            return str_rt;
        }


        unsafe private void AddHost()
        {
            MyHostClass mh = null;

            mh = new MyHostClass();
            if (mh.Set(imageList1, my_icon, GetIPList(false, mh.GetIP()), (GetHostList()) + 1) == true)
            {
                my_icon = mh.GetIconList();
                HostImageUpdate(mh.GetImageList());
                HostListAdd(mh);
                ListViewAdd(mh.GetIP(), mh.GetIconIndex(0));
            }
        }

        private void UpdateHost()
        {
            MyHostClass mh = null;
            String str = null;
            Int32 indx;
            if (listView1.SelectedItems.Count > 0)
            {
                if (listView1.SelectedItems.Count == 1)
                {
                    indx = listView1.SelectedItems[0].Index;
                    mh = GetAryHost(listView1.Items[indx].Text);
                    unsafe
                    {
                        String str_ip = mh.GetIP();
                        if (mh.Set(imageList1, my_icon, GetIPList(true, mh.GetIP()), (GetHostList())) == true)
                        {
                            my_icon = mh.GetIconList();
                            HostImageUpdate(mh.GetImageList());
                            HostListUpdate(mh, mh.GetIP());
                            ListViewUpdate(mh.GetIP(), indx, mh.GetIconIndex(0));
                            //並べ替えで位置が変わるので、アドレスから探し直す
                            MySetInfomation(GetListViewByIP(mh.GetIP()));
                            if (str_ip != mh.GetIP())
                            {
                                str = System.Windows.Forms.Application.ExecutablePath;
                                str = Path.Combine(Path.GetDirectoryName(str), "HostSonar.ini");
                                MyIO mi = new MyIO();
                                mi.ClearSaveIniFile(str_ip, str);
                                mi.Dispose();
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show("１度に１件しか削除できません。", "HostSonar");
                }
            }
        }

        unsafe private void DeleteHost()
        {
            Int32 i;
            String str = null;
            Boolean* bl;

            if (listView1.SelectedItems.Count > 0)
            {
                if (MessageBox.Show("削除しますか？", "確認", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    bl = (Boolean*)(Module1.@new((uint)listView1.Items.Count));
                    for (i = 0; i < listView1.Items.Count; i++)
                    {
                        bl[i] = false;
                        if (listView1.Items[i].Selected)
                        {
                            bl[i] = true;
                        }
                    }

                    str = System.Windows.Forms.Application.ExecutablePath;
                    str = Path.Combine(Path.GetDirectoryName(str), "HostSonar.ini");

                    //クリアすると削除時に対象の数が減るので、後ろから
                    for (i = listView1.Items.Count - 1; i >= 0; i--)
                    {
                        if (bl[i])
                        {
                            //リストから削除
                            HostListDel(listView1.Items[i].Text);
                            //iniファイルからリモート情報を削除
                            MyIO mi = new MyIO();
                            mi.ClearSaveIniFile(listView1.Items[i].Text, str);
                            //リスト分保存
                            mi.SetSaveIniFile("HOSTSONAR", "HOST_COUNT", (listView1.Items.Count - 1).ToString(), str);
                            mi.Dispose();
                            //リストの削除
                            ListViewDelete(i);
                        }
                    }
                    Module1.delete(bl);
                    lstvProperty.Items.Clear();
                }
            }
        }

        private void 追加AToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddHost();
        }

        private void 削除DToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteHost();
        }

        private void 修正UToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateHost();
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            AddHost();
        }

        private void 削除するToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteHost();
        }

        private void 修正するToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateHost();
        }

        private void 終了XToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MyAprExit();
        }

        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            UpdateHost();
        }

        private void バージョン情報AToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MyVersion1 mv = null;
            mv = new MyVersion1();
            mv.StartPosition = FormStartPosition.CenterScreen;
            mv.ShowInTaskbar = false;
            mv.ShowDialog();
            mv.Dispose();
        }

        private void Form1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
                MyAprExit();
            else if (e.KeyCode == System.Windows.Forms.Keys.Delete)
                DeleteHost();
        }
        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ファイルFToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 終了XToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ホストHToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 追加AToolStripMenuItem;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Timer MyTimer;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ToolStripMenuItem 削除DToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 削除するToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 修正UToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 修正するToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 編集EToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem オプションOToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ヘルプHToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem バージョン情報AToolStripMenuItem;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem hostToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 終了XToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 監視の停止ToolStripMenuItem;
        private System.Windows.Forms.NotifyIcon notifyIcon2;
        private System.Windows.Forms.ToolStripMenuItem 監視の停止ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem リストの更新UToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ListView lstvProperty;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ListView lstvLog;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Label label1;

        private void MyTimer_Tick(object sender, EventArgs e)
        {
            MyExecuteTimerEvent(false);
        }

        unsafe private void MyExecuteTimerEvent(System.Boolean update_flg)
        {
            System.String res = null;
            System.Int32 i;
            MyHostClass mh = null;

            if (update_flg)
            {
                ChangeCheckMode(update_flg);
            }

            if (HostSonarCheckFlg)
            {
                if (0 < listView1.Items.Count)
                {
                    for (i = 0; i < listView1.Items.Count; i++)
                    {
                        mh = GetAryHost(listView1.Items[i].Text);

                        mh.CheckHost(update_flg);
                        res = "test";
                        if (Module1.bLogPopEnable)
                        {
                            while (res != String.Empty)
                            {
                                if (Module1.bLogPopEnable)
                                {
                                    res = mh.LogPop();
                                    if (res != String.Empty)
                                    {
                                        Module1.bLogPopEnable = false;
                                        LogUpdate(res);
                                        SimpleLogUpdate(res);
                                        Module1.bLogPopEnable = true;
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        listView1.Items[i].ImageIndex = mh.host->nIconNow;
                    }
                }
            }
        }

        unsafe private void LogUpdate(System.String str)
        {
            System.IO.StreamWriter sw = null;
            System.IO.FileInfo fi = null;
            String sFilePath = null;
            sFilePath = Module1.GetString(&(my_option->log_path.mc[0])) + "\\log." + nLogNum;
            try
            {
                if (my_option->log_flg)
                {
                    if (!System.IO.Directory.Exists(Module1.GetString(&(my_option->log_path.mc[0]))))
                    {
                        if (MessageBox.Show("フォルダが存在しません。作成しますか？", "HostSonar", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            System.IO.Directory.CreateDirectory(Module1.GetString(&(my_option->log_path.mc[0])));
                        }
                        else
                        {
                            MessageBox.Show("ログを記録しないように変更します", "HostSonar");
                            my_option->log_flg = false;
                            return;
                        }
                    }

                    fi = new System.IO.FileInfo(sFilePath);
                    if (!fi.Exists)
                    {
                        sw = fi.AppendText();
                    }
                    else
                    {
                        if (0 < fi.Length)
                        {
                            str = "\n" + str;
                        }
                        if (fi.Length + str.Length * 2 > my_option->log_size * 1024)
                        {
                            nLogNum = (nLogNum + 1) % 3;
                            sFilePath = Module1.GetString(&(my_option->log_path.mc[0])) + "\\log." + nLogNum;
                            sw = new System.IO.StreamWriter(sFilePath, false);
                        }
                        else
                        {
                            sw = fi.AppendText();
                        }
                    }
                    sw.Write(str);
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                }
            }
        }
        unsafe private void SimpleLogUpdate(System.String str)
        {
            System.Int32 i;
            System.Int32 nMax = my_option->log_max_num;//環境情報に保存してある数
            if (lstvLog.Items.Count >= nMax)
            {
                for (i = lstvLog.Items.Count - 1; i > 0; i--)
                {
                    lstvLog.Items[i].Text = lstvLog.Items[i - 1].Text;
                }
                lstvLog.Items[0].Text = str;
            }
            else
            {
                lstvLog.Items.Add(str);

                for (i = (lstvLog.Items.Count - 1); i > 0; i--)
                {
                    lstvLog.Items[i].Text = lstvLog.Items[i - 1].Text;
                }
                lstvLog.Items[0].Text = str;
            }
        }

        private void notifyIcon1_DoubleClick(System.Object sender, System.EventArgs e)
        {
            if (System.Windows.Forms.Control.MouseButtons == System.Windows.Forms.MouseButtons.Left)
            {
                this.WindowState = System.Windows.Forms.FormWindowState.Normal;
                this.ShowInTaskbar = true;
                this.Activate();
                nWinState = 2;
            }
        }

        unsafe private void Form1_Resize(System.Object sender, System.EventArgs e)
        {
            if (my_option->t_bar_flg)
            {
                if (this.WindowState == FormWindowState.Minimized)
                {
                    this.ShowInTaskbar = false;
                    this.notifyIcon1.Visible = true;
                    nWinState = 1;
                }
            }
        }

        private void 終了XToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            MyAprExit();
        }

        private void hostToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.WindowState = System.Windows.Forms.FormWindowState.Normal;
            this.ShowInTaskbar = true;
            this.Activate();
        }

        private void contextMenuStrip2_Opening(object sender, CancelEventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                hostToolStripMenuItem.Visible = true;
            }
            else
            {
                hostToolStripMenuItem.Visible = false;
            }
        }

        private void 監視の停止ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChangeCheckMode(false);
        }

        private void ChangeCheckMode(System.Boolean update_flg)
        {
            System.Drawing.Icon icn = null;

            if ((update_flg) && (HostSonarMode == 0))
            {
                return;
            }

            if (HostSonarMode == 0)
            {
                監視の停止ToolStripMenuItem.Text = "監視の再開";
                監視の停止ToolStripMenuItem1.Text = "監視の再開";
                HostSonarMode = 1;
                HostSonarCheckFlg = false;
                this.Text = "HostSonar(停止中)";
                this.Icon = notifyIcon2.Icon;

                //アイコンの切り替え
                icn = notifyIcon2.Icon;
                notifyIcon2.Icon = notifyIcon1.Icon;
                notifyIcon1.Icon = icn;
            }
            else if (HostSonarMode == 1)
            {
                監視の停止ToolStripMenuItem.Text = "監視の停止";
                監視の停止ToolStripMenuItem1.Text = "監視の停止";
                HostSonarMode = 0;
                HostSonarCheckFlg = true;
                this.Text = "HostSonar";
                this.Icon = notifyIcon2.Icon;

                //アイコンの切り替え
                icn = notifyIcon2.Icon;
                notifyIcon2.Icon = notifyIcon1.Icon;
                notifyIcon1.Icon = icn;
            }
        }

        private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (listView1.SelectedItems.Count > 0)
            {
                MySetInfomation(listView1.SelectedItems[0].Index);
            }
        }

        private void MySetInfomation(System.Int32 index)
        {
            System.Int32 i;
            ListView lv = null;

            MyHostClass mhc = null;
            mhc = GetAryHost(listView1.Items[index].Text);

            lv = mhc.GetProperty();
            lstvProperty.Items.Clear();

            for (i = 0; i < lv.Items.Count; i++)
            {
                lstvProperty.Items.Add(lv.Items[i].Text);
                if (lv.Items[i].ImageIndex != -1)
                {
                    //第一列目に表示するアイコンの指定
                    lstvProperty.Items[i].ImageIndex = lv.Items[i].ImageIndex;
                }
                if (lv.Items[i].SubItems.Count > 1)
                {
                    lstvProperty.Items[i].SubItems.Add(lv.Items[i].SubItems[1]);
                }
            }
            lv.Dispose();
        }

        private void MyAprExit()
        {
            this.Close();
        }

        unsafe private void LoadHostSonarSetting()
        {
            System.String str = null;
            MyIO mi = null;
            System.String sec;

            mi = new MyIO();
            sec = "HOSTSONAR";

            str = System.Windows.Forms.Application.ExecutablePath;
            str = Path.Combine(Path.GetDirectoryName(str), "HostSonar.ini");
            my_option->t_bar_flg = MyConvStoB(mi.GetIniData(sec, "TASKTRAY", str, "1"));
            my_option->win_labelposmemory_flg = MyConvStoB(mi.GetIniData(sec, "RECWPOS", str, "0"));
            my_option->win_sizelabelmemory_flg = MyConvStoB(mi.GetIniData(sec, "RECWSIZE", str, "0"));


            System.Int32 _top;
            System.Int32 _left;
            _left = System.Windows.Forms.Screen.GetWorkingArea(this).Width / 2 - this.Size.Width / 2;
            _top = System.Windows.Forms.Screen.GetWorkingArea(this).Height / 2 - this.Size.Height / 2;
            if (my_option->win_labelposmemory_flg)
            {
                if (int.Parse(mi.GetIniData(sec, "RECWMIN", str, "0")) == 1)
                {
                    this.WindowState = FormWindowState.Minimized;
                    this.Left = _left;
                    this.Top = _top;
                }
                else
                {
                    this.WindowState = FormWindowState.Normal;
                    this.Left = int.Parse(mi.GetIniData(sec, "RECWPOS_W", str, _left.ToString()));
                    this.Top = int.Parse(mi.GetIniData(sec, "RECWPOS_H", str, _top.ToString()));
                }
            }
            else
            {
                this.Left = _left;
                this.Top = _top;
            }

            if (my_option->win_sizelabelmemory_flg)
            {
                this.Size = new System.Drawing.Size(int.Parse(mi.GetIniData(sec, "RECWSIZE_X", str, this.Size.Width.ToString())), int.Parse(mi.GetIniData(sec, "RECWSIZE_Y", str, this.Size.Height.ToString())));
            }

            my_option->log_max_num = int.Parse(mi.GetIniData(sec, "SIMLOGMAXNUM", str, "20"));
            my_option->log_flg = MyConvStoB(mi.GetIniData(sec, "LOGCHECK", str, "0"));
            my_option->log_system_flg = MyConvStoB(mi.GetIniData(sec, "LOGSYSERRCHECK", str, "0"));
            my_option->log_size = int.Parse(mi.GetIniData(sec, "LOGSIZE", str, "1"));
            Module1.SetString(&(my_option->log_path.mc[0]), mi.GetIniData(sec, "LOGPATH", str, String.Empty));
            mi.Dispose();
        }

        unsafe private void SaveHostSonarSetting()
        {
            String str = null;
            MyIO mi = null;
            System.String sec;

            mi = new MyIO();
            sec = "HOSTSONAR";
            str = System.Windows.Forms.Application.ExecutablePath;
            str = Path.Combine(Path.GetDirectoryName(str), "HostSonar.ini");
            mi.SetSaveIniFile(sec, "TASKTRAY", MyConvBtoN(my_option->t_bar_flg), str);
            mi.SetSaveIniFile(sec, "RECWPOS", MyConvBtoN(my_option->win_labelposmemory_flg), str);
            mi.SetSaveIniFile(sec, "RECWSIZE", MyConvBtoN(my_option->win_sizelabelmemory_flg), str);
            if (my_option->win_labelposmemory_flg)
            {
                if (WindowState == FormWindowState.Minimized)
                {
                    mi.SetSaveIniFile(sec, "RECWMIN", 1, str);
                }
                else
                {
                    mi.SetSaveIniFile(sec, "RECWMIN", 0, str);
                }
                mi.SetSaveIniFile(sec, "RECWPOS_W", this.Left, str);
                mi.SetSaveIniFile(sec, "RECWPOS_H", this.Top, str);
            }
            if (my_option->win_sizelabelmemory_flg)
            {
                mi.SetSaveIniFile(sec, "RECWSIZE_X", this.Size.Width, str);
                mi.SetSaveIniFile(sec, "RECWSIZE_Y", this.Size.Height, str);
            }

            mi.SetSaveIniFile(sec, "SIMLOGMAXNUM", my_option->log_max_num, str);
            mi.SetSaveIniFile(sec, "LOGCHECK", MyConvBtoN(my_option->log_flg), str);
            mi.SetSaveIniFile(sec, "LOGSYSERRCHECK", MyConvBtoN(my_option->log_system_flg), str);
            mi.SetSaveIniFile(sec, "LOGSIZE", my_option->log_size, str);
            mi.SetSaveIniFile(sec, "LOGPATH", Module1.GetString(&(my_option->log_path.mc[0])), str);
            mi.Dispose();
        }


        private System.Int32 MyConvBtoN(System.Boolean flg)
        {
            System.Int32 nRet;

            if (flg)
            {
                nRet = 1;
            }
            else
            {
                nRet = 0;
            }
            return nRet;
        }


        private System.Boolean MyConvStoB(System.String str)
        {
            System.Boolean bRet;

            if (int.Parse(str) == 1)
            {
                bRet = true;
            }
            else
            {
                bRet = false;
            }
            return bRet;
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (listView1.SelectedItems.Count <= 0)
            {
                削除するToolStripMenuItem.Enabled = false;
                修正するToolStripMenuItem.Enabled = false;
            }
            else
            {
                削除するToolStripMenuItem.Enabled = true;
                if (listView1.SelectedItems.Count == 1)
                {
                    修正するToolStripMenuItem.Enabled = true;
                }
                else
                {
                    修正するToolStripMenuItem.Enabled = false;
                }
            }
        }

        private void ホストHToolStripMenuItem_DropDownOpening(Object sender, System.EventArgs e)
        {
            if (listView1.SelectedItems.Count <= 0)
            {
                削除DToolStripMenuItem.Enabled = false;
                修正UToolStripMenuItem.Enabled = false;
            }
            else
            {
                削除DToolStripMenuItem.Enabled = true;
                if (listView1.SelectedItems.Count == 1)
                {
                    修正UToolStripMenuItem.Enabled = true;
                }
                else
                {
                    修正UToolStripMenuItem.Enabled = false;
                }
            }
        }


        private void 監視の停止ToolStripMenuItem1_Click(object sender, System.EventArgs e)
        {
            ChangeCheckMode(false);
        }

        private void リストの更新UToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MyExecuteTimerEvent(true);
        }

        private void lstvProperty_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            Brush black = null;
            String str = null;
            Int32 idx;
            Int32 x = 0;
            Int32 y = 0;
            e.DrawBackground();
            idx = ((ListView)sender).Items[e.ItemIndex].ImageIndex;
            x = 116;
            y = e.Bounds.Top;
            //アイコンを描画
            if (idx != -1)
            {
                e.Graphics.DrawImage(imageList2.Images[idx], x, y);
            }
            //文字を描画
            black = new SolidBrush(System.Drawing.Color.Black);
            str = ((ListView)sender).Items[e.ItemIndex].Text;
            e.Graphics.DrawString(str, e.Item.Font, black, x, y);
            black.Dispose();
            e.DrawFocusRectangle();
        }

        private void lstvProperty_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            Brush black = null;
            String str = null;
            //第一列目はlstvProperty_DrawItemで描画済み
            if (e.ColumnIndex == 0)
                return;
            e.DrawBackground();
            if (((ListView)sender).Items[e.ItemIndex].SubItems.Count > 1)
            {
                black = new SolidBrush(System.Drawing.Color.Black);
                str = ((ListView)sender).Items[e.ItemIndex].SubItems[1].Text;
                e.Graphics.DrawString(str, e.Item.Font, black, e.Bounds);
                black.Dispose();
                e.DrawFocusRectangle(e.Bounds);
            }
        }

        private String SetPath(String str)
        {
            int i = 0;
            while (true)
            {
                i = str.IndexOf("\\", i);
                if (i == -1)
                    break;

                str = str.Insert(i, "\\");
                i += 2;
            }
            return str;
        }
    }
}
