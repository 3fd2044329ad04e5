/*
 * Static helpers for the program's unmanaged data: they convert strings between managed strings
 * and raw ANSI buffers, and allocate and free the HGlobal memory used for struct records.
 */
using System;
using System.Runtime.InteropServices;

namespace HostSonar
{
	/// <summary>
	/// 共通関数モジュール
	/// </summary>
	public static unsafe class Module1
	{
		/// <summary>
		/// ログの取り出しを許可するフラグ。取り出し中はfalseになる。
		/// </summary>
		public static bool bLogPopEnable = true;

		//文字バッファの文字列を取得する
		public static string GetString(void* p)
		{
			return Marshal.PtrToStringAnsi((IntPtr)p);
		}

		//文字列を文字バッファに写す(終端の0も写す)
		public static void SetString(void* p, string str)
		{
			IntPtr src = Marshal.StringToHGlobalAnsi(str);
			byte* s = (byte*)src;
			byte* d = (byte*)p;
			// Bytes are copied up to and including the terminating zero, so the destination must
			// have room for the whole ANSI string.
			do {
				*d++ = *s;
			} while (*s++ != 0);
			Marshal.FreeHGlobal(src);
		}

		//メモリを確保する
		public static void* @new(uint size)
		{
			return (void*)Marshal.AllocHGlobal((int)size);
		}

		//メモリを解放する
		public static void delete(void* p)
		{
			Marshal.FreeHGlobal((IntPtr)p);
		}
	}
}
