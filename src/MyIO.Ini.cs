/*
 * Reads and writes the program's ini file beside the executable as a list of lines. Every get
 * reloads the whole file, and every change rewrites it in the system default encoding. Sections
 * and keys are matched without regard to case, and a section runs from its header to the next
 * header or the end of the file. The host routines build on this: they map a MyHostStruct record,
 * the mail settings and the message list onto keys in a section named after the host address.
 * Flags are stored as 0 or 1.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace HostSonar
{
	// 情報保持型(iniファイルの読み書き)
	public partial class MyIO : IDisposable
	{
		//iniファイルのパスを取得する(実行ファイルと同じフォルダ)
		public static string GetIniPath()
		{
			return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "HostSonar.ini");
		}

		//iniファイルの値を取得する(無ければデフォルト値)
		public string GetIniData(string sSection, string sKey, string sPath, string sDefault)
		{
			List<string> lines = ReadIniFile(sPath);
			int nEnd;
			int nStart = FindIniSection(lines, sSection, out nEnd);
			int i = FindIniKey(lines, nStart, nEnd, sKey);

			if (i < 0) {
				return sDefault;
			}
			// The text after the first '=' is trimmed, so 'Port = 25 ' gives '25'. A key with an
			// empty value returns an empty string, not the default.
			return lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
		}

		//iniファイルに値を保存する(セクションとキーが無ければ作る)
		public void SetSaveIniFile(string sSection, string sKey, string sData, string sPath)
		{
			List<string> lines = ReadIniFile(sPath);
			int nEnd;
			int nStart = FindIniSection(lines, sSection, out nEnd);
			int i;

			// A missing section is appended at the end of the file. nEnd then points past the new
			// header, so the key goes directly after it.
			if (nStart < 0) {
				lines.Add("[" + sSection + "]");
				nStart = lines.Count - 1;
				nEnd = lines.Count;
			}
			i = FindIniKey(lines, nStart, nEnd, sKey);
			if (i < 0) {
				// New keys are inserted at the end of their section, before the next header.
				lines.Insert(nEnd, sKey + "=" + sData);
			}
			else {
				lines[i] = sKey + "=" + sData;
			}
			// Each call rewrites the whole file, so SetHostData's long series of calls reads and
			// writes the file once per key.
			File.WriteAllLines(sPath, lines.ToArray(), Encoding.Default);
		}

		//iniファイルからセクションごと削除する
		public void ClearSaveIniFile(string sSection, string sPath)
		{
			List<string> lines = ReadIniFile(sPath);
			int nEnd;
			int nStart = FindIniSection(lines, sSection, out nEnd);

			if (nStart >= 0) {
				// Removes the header and every line up to the next header, including blank or
				// unrecognised lines between them.
				lines.RemoveRange(nStart, nEnd - nStart);
				File.WriteAllLines(sPath, lines.ToArray(), Encoding.Default);
			}
		}

		//iniファイルのセクション名をすべて取得する
		public string[] GetIniSectionNames(string sPath)
		{
			List<string> names = new List<string>();
			string name;
			foreach (string line in ReadIniFile(sPath)) {
				name = GetSectionName(line);
				if (name != null) {
					names.Add(name);
				}
			}
			// Names come back in file order, including duplicates and case variants.
			return names.ToArray();
		}

		//iniファイルを行ごとに読み込む
		private List<string> ReadIniFile(string sPath)
		{
			List<string> lines = new List<string>();
			// A missing file reads as no lines, so gets return their defaults and the first set
			// creates the file.
			if (File.Exists(sPath)) {
				lines.AddRange(File.ReadAllLines(sPath, Encoding.Default));
			}
			return lines;
		}

		//セクション行ならセクション名を返す(それ以外はnull)
		private string GetSectionName(string sLine)
		{
			sLine = sLine.Trim();
			// '[ Host ]' yields 'Host', while '[a' is not treated as a section.
			if (sLine.StartsWith("[") && sLine.EndsWith("]")) {
				return sLine.Substring(1, sLine.Length - 2).Trim();
			}
			return null;
		}

		//セクションの先頭行を探す(大文字小文字は区別しない、無ければ-1)。nEndはセクションの次の行
		private int FindIniSection(List<string> lines, string sSection, out int nEnd)
		{
			int nStart = -1;
			string name;

			// The end of file is the default end, which covers the last section.
			nEnd = lines.Count;
			for (int i = 0; i < lines.Count; i++) {
				name = GetSectionName(lines[i]);
				if (name == null) {
					continue;
				}
				// Once a match is found, the next header of any name closes it, so only the first
				// matching section is used.
				if (nStart >= 0) {
					nEnd = i;
					break;
				}
				if (string.Compare(name, sSection, true) == 0) {
					nStart = i;
				}
			}
			return nStart;
		}

		//セクション内のキーの行を探す(大文字小文字は区別しない、無ければ-1)
		private int FindIniKey(List<string> lines, int nStart, int nEnd, string sKey)
		{
			int j;
			if (nStart < 0) {
				return -1;
			}
			for (int i = nStart + 1; i < nEnd; i++) {
				j = lines[i].IndexOf('=');
				// j > 0 skips lines without '=' and lines that start with it. The name is trimmed,
				// so 'Port = 25' matches the key 'Port'.
				if (j > 0 && string.Compare(lines[i].Substring(0, j).Trim(), sKey, true) == 0) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// When the text is not an int, TryParse returns false and still writes 0 through nVal, so
		/// the target is overwritten either way.
		/// </summary>
		private unsafe bool myStrToInt( string str, int* nVal)
		{
			//数値に変換できればtrue
			return int.TryParse(str, out *nVal);
		}

		/// <summary>
		/// '2' and '-1' give true and '0' gives false, while '' or 'yes' give bDefault.
		/// </summary>
		private bool myStrToBool( string str, bool bDefault)
		{
			int n;
			//0はfalse、0以外の数値はtrue、数値でなければデフォルト値
			if (int.TryParse(str, out n) == false) {
				return bDefault;
			}
			return n != 0;
		}

		//非管理文字列を置き換える(古い文字列は解放する)
		public static unsafe void* ReplaceString(void* pOld, string str)
		{
			// pOld is freed before the new string is allocated, so every pointer passed in must
			// come from an HGlobal allocation such as StringToHGlobalAnsi.
			Marshal.FreeHGlobal((IntPtr)pOld);
			return (void*)Marshal.StringToHGlobalAnsi(str);
		}

		//メール設定のキー(SMTPサーバ、ポート、送信者、宛先1〜3、件名の順)
		private string[] GetMailKeys()
		{
			// This order is the index contract shared with HostSetting's text boxes and with
			// SendMail.
			return new string[] { sSMTPServer, sPortNum_SMTP, sSender, sDestination_1, sDestination_2, sDestination_3, sTitle };
		}

		//ホストの監視情報をiniファイルから読み込む(数値のキーが無ければ構造体の値のまま)
		public unsafe void GetHostData(MyHostStruct* host, string sHostName, string sPath)
		{
			// The current icon group is read first so that it can serve as the fallback.
			int nIcon = host->nIconNormal / 3;

			host->sHostAddress = ReplaceString(host->sHostAddress, sHostName);
			myStrToInt(GetIniData(sHostName, sIniKeyICMPVer, sPath, ""), &host->nPingType, 0, 1, host->nPingType);
			myStrToInt(GetIniData(sHostName, sIniKeyPingCDis, sPath, ""), &host->nMonitorInterval, 1, int.MaxValue, host->nMonitorInterval);
			myStrToInt(GetIniData(sHostName, sIniKeyPingTO, sPath, ""), &host->nTimeoutLimit, 1, int.MaxValue, host->nTimeoutLimit);
			myStrToInt(GetIniData(sHostName, sIniKeyPingRtry, sPath, ""), &host->nPingCount, 1, int.MaxValue, host->nPingCount);
			myStrToInt(GetIniData(sHostName, sIcon, sPath, ""), &nIcon, 0, 1, nIcon);
			// A stored group of 1 gives icons 3, 4 and 5, and the current icon starts at the
			// normal one.
			host->nIconNormal = nIcon * 3;
			host->nIconTimeOut = nIcon * 3 + 1;
			host->nIconDown = nIcon * 3 + 2;
			host->nIconNow = host->nIconNormal;

			// Missing or non-numeric flag values read as false.
			host->bComErrMessage = myStrToBool(GetIniData(sHostName, sEN_MBox, sPath, ""), false);
			host->bSysErrMessage = myStrToBool(GetIniData(sHostName, sEN_SysErr, sPath, ""), false);
			host->bComErrApr = myStrToBool(GetIniData(sHostName, sEN_APR, sPath, ""), false);
			host->sAprPath = ReplaceString(host->sAprPath, GetIniData(sHostName, strARPPath, sPath, ""));
			host->bComErrSendMessage = myStrToBool(GetIniData(sHostName, sEN_LANMes, sPath, ""), false);
			host->bMailEnable = myStrToBool(GetIniData(sHostName, sEN_Mail, sPath, ""), false);
			host->sMailBody = ReplaceString(host->sMailBody, GetIniData(sHostName, sText, sPath, ""));
			host->bSysErrMail = myStrToBool(GetIniData(sHostName, sSysErr, sPath, ""), false);
			host->bStartMail = myStrToBool(GetIniData(sHostName, sStartService, sPath, ""), false);
			host->bClockMail = myStrToBool(GetIniData(sHostName, sExecuteTime, sPath, ""), false);
		}

		//ホストの監視情報、メール設定、メッセージ設定をiniファイルに保存する(セクションはアドレス)
		public unsafe void SetHostData(MyHostStruct* host, string[] asMail, string[] asMesList, string sMes, string sPath)
		{
			string sHostName = Module1.GetString(host->sHostAddress);
			string[] asKey = GetMailKeys();
			int i;

			// Clearing the section first drops any key not written below, such as Mes_Dest entries
			// beyond the new count.
			ClearSaveIniFile(sHostName, sPath);
			SetSaveIniFile(sHostName, sIniKeyICMPVer, host->nPingType, sPath);
			SetSaveIniFile(sHostName, sIniKeyPingCDis, host->nMonitorInterval, sPath);
			SetSaveIniFile(sHostName, sIniKeyPingTO, host->nTimeoutLimit, sPath);
			SetSaveIniFile(sHostName, sIniKeyPingRtry, host->nPingCount, sPath);
			SetSaveIniFile(sHostName, sIcon, host->nIconNormal / 3, sPath);
			SetSaveIniFile(sHostName, sEN_MBox, Convert.ToInt32(host->bComErrMessage), sPath);
			SetSaveIniFile(sHostName, sEN_SysErr, Convert.ToInt32(host->bSysErrMessage), sPath);
			SetSaveIniFile(sHostName, sEN_APR, Convert.ToInt32(host->bComErrApr), sPath);
			SetSaveIniFile(sHostName, strARPPath, Module1.GetString(host->sAprPath), sPath);
			SetSaveIniFile(sHostName, sEN_LANMes, Convert.ToInt32(host->bComErrSendMessage), sPath);
			SetSaveIniFile(sHostName, sEN_Mail, Convert.ToInt32(host->bMailEnable), sPath);
			SetSaveIniFile(sHostName, sText, Module1.GetString(host->sMailBody), sPath);
			SetSaveIniFile(sHostName, sSysErr, Convert.ToInt32(host->bSysErrMail), sPath);
			SetSaveIniFile(sHostName, sStartService, Convert.ToInt32(host->bStartMail), sPath);
			SetSaveIniFile(sHostName, sExecuteTime, Convert.ToInt32(host->bClockMail), sPath);
			for (i = 0; i < asKey.Length; i++) {
				// asMail must hold at least seven entries, in GetMailKeys order.
				SetSaveIniFile(sHostName, asKey[i], asMail[i], sPath);
			}
			//メッセージ送信先はGetAddressListが読むキーと形式("アドレス,1"か"アドレス,0")で保存する
			SetSaveIniFile(sHostName, sMesDistCount, asMesList.Length, sPath);
			for (i = 0; i < asMesList.Length; i++) {
				SetSaveIniFile(sHostName, "Mes_Dest" + i, asMesList[i], sPath);
			}
			SetSaveIniFile(sHostName, sMessage, sMes, sPath);
		}

		//メール設定を取得する(GetMailKeysの順)
		public string[] GetMailData(string sHostName, string sPath)
		{
			string[] asKey = GetMailKeys();
			string[] asMail = new string[asKey.Length];
			for (int i = 0; i < asKey.Length; i++) {
				// Only the port falls back to 25 when missing; the other fields default to empty.
				asMail[i] = GetIniData(sHostName, asKey[i], sPath, asKey[i] == sPortNum_SMTP ? "25" : "");
			}
			return asMail;
		}

		//メッセージ送信先リスト("アドレス,1"か"アドレス,0")と本文を取得する
		public unsafe string[] GetMesList(string sHostName, string sPath, out string sMes)
		{
			int nCount;
			int nSize;
			MyAddressList* pAdList;
			string[] asList;

			// A missing count reads as 0.
			myStrToInt(GetIniData(sHostName, sMesDistCount, sPath, "0"), &nCount, 0, int.MaxValue, 0);
			pAdList = (MyAddressList*)Module1.@new((uint)(sizeof(MyAddressList) * nCount));
			// The buffer is sized for nCount entries. nSize, the value GetAddressList returns,
			// limits how many entries are converted.
			nSize = GetAddressList(pAdList, nCount, sHostName, sPath);
			asList = new string[nSize];
			for (int i = 0; i < nSize; i++) {
				// Each entry becomes 'address,1' when bProfile is set and 'address,0' otherwise.
				asList[i] = Module1.GetString(&(pAdList + i)->MailAddress) + ((pAdList + i)->bProfile ? ",1" : ",0");
			}
			// The buffer is freed before returning, and asList holds managed copies of the
			// strings.
			Module1.delete(pAdList);
			sMes = GetIniData(sHostName, sMessage, sPath, "");
			return asList;
		}

		//リソースを解放するディスポーザ(解放するリソースは無い)
		public void Dispose()
		{
		}
	}
}
