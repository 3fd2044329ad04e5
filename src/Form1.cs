/*
 * Builds the main window and starts monitoring. It allocates the unmanaged option and icon records
 * before the designer setup, loads the saved program settings, and creates one host object per ini
 * section except HOSTSONAR. Each host is listed, every host sends its start mail, and only then is
 * checking switched on. Closing the form saves the settings. The option menu edits the shared
 * option record through a dialog and trims the log list to the new limit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace HostSonar
{
    /// <summary>
    /// メインフォームクラス
    /// </summary>
    public partial class Form1 : Form
    {
        unsafe public Form1()
        {
            String str = MyIO.GetIniPath();
            MyIO mi = null;
            MyHostClass mh = null;

            //InitializeComponentの中でForm1_Resizeが呼ばれるので先に確保する
            my_option = (MyOptionStruct*)Module1.@new((uint)sizeof(MyOptionStruct));
            *my_option = new MyOptionStruct();
            // Like my_option this is HGlobal memory from Module1.@new, which the garbage collector
            // does not track.
            my_icon = (MyIconStruct*)Module1.@new((uint)sizeof(MyIconStruct));
            InitializeComponent();
            //プロパティ用の小アイコンを用意する
            foreach (Image im in imageList1.Images)
            {
                // imageList2 receives the same images in the same order, so one icon index is
                // valid in both lists.
                imageList2.Images.Add(im);
            }

            // Starts as an empty array rather than null, so the start-mail loop below still works
            // when the ini file has no host sections.
            aryHostList = new MyHostClass[0];
            //保存した位置を使う
            this.StartPosition = FormStartPosition.Manual;
            LoadHostSonarSetting();

            //保存されているホストを読み込む(HOSTSONAR以外のセクション)
            mi = new MyIO();
            foreach (String sec in mi.GetIniSectionNames(str))
            {
                // The comparison ignores case, so a section written as hostsonar is skipped too;
                // every other section name is taken as a host address.
                if (String.Compare(sec, "HOSTSONAR", true) != 0)
                {
                    mh = new MyHostClass();
                    mi.GetHostData(mh.host, sec, str);
                    HostListAdd(mh);
                    ListViewAdd(mh.GetIP(), mh.GetIconIndex(0));
                }
            }
            mi.Dispose();

            //サービス開始時のメールを送る
            for (Int32 i = 0; i < aryHostList.Length; i++)
            {
                // Start mails go out only after every host has been loaded and listed.
                aryHostList[i].ServiceStartMail();
            }
            //監視を始める
            HostSonarCheckFlg = true;
        }

        /// <summary>
        /// Settings are written on every close, whatever caused it.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveHostSonarSetting();
        }

        unsafe private void オプションOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OptionSetting os = new OptionSetting();
            os.SetOption(my_option);
            if (os.ShowDialog() == DialogResult.OK)
            {
                // GetOption runs only on OK, so Cancel leaves my_option as it was and nothing is
                // saved.
                os.GetOption(my_option);
                SaveHostSonarSetting();
                //簡易ログを最大行数までにする
                while (lstvLog.Items.Count > my_option->log_max_num)
                {
                    // Rows are removed from the end, so with log_max_num 100 and 130 rows the last
                    // 30 rows go.
                    lstvLog.Items.RemoveAt(lstvLog.Items.Count - 1);
                }
            }
            os.Dispose();
        }
    }
}
