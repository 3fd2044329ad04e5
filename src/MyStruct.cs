/*
 * Declares value types that are read and written through pointers, so their text is held in
 * fixed-size byte buffers instead of strings. MyOptionStruct carries the option values that
 * OptionSetting shows and collects. MyAddressList pairs one destination buffer with its send flag.
 */
using System;

namespace HostSonar
{
	/// <summary>
	/// 文字バッファ構造体(ANSI文字列、終端は0)
	/// </summary>
	public unsafe struct MyCharBuffer {
		public fixed sbyte mc[1024];				//文字列
	}

	/// <summary>
	/// オプション設定構造体
	/// </summary>
	public struct MyOptionStruct {
		public bool t_bar_flg;						//タスクトレイに格納するフラグ
		public bool win_labelposmemory_flg;			//ウィンドウ位置を記憶するフラグ
		public bool win_sizelabelmemory_flg;		//ウィンドウサイズを記憶するフラグ
		public int log_max_num;						//簡易ログの最大行数
		public bool log_flg;						//ログファイルを記録するフラグ
		public bool log_system_flg;					//システムエラーを記録するフラグ
		public int log_size;						//ログファイルのサイズ(KB)
		public MyCharBuffer log_path;				//ログファイルのフォルダ
	}

	/// <summary>
	/// アイコン情報構造体。Form1とホストの間で受け渡され、メンバを読む処理はない。
	/// </summary>
	public struct MyIconStruct {
	}

	/// <summary>
	/// メッセージ送信先リスト構造体
	/// </summary>
	public struct MyAddressList {
		public MyCharBuffer MailAddress;			//送信先アドレス
		public bool bProfile;						//送信するフラグ
	}
}
