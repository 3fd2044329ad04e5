/*
 * Holds the INI key names used for settings and validates text read from them: IPv4 and IPv6
 * address checks, bounded integer parsing, and copying a destination list into a caller-supplied
 * unmanaged array. The constructor fills the key-name fields so they are set before any read or
 * write. IPAddressCheck is the entry point for address validation and picks IPv4 or IPv6 by its
 * nICMP argument; on the IPv4 path a character check runs before the format check. Host records
 * form a linked list of unmanaged structs bounded by start_host and end_host, which searchHost
 * walks.
 */
using System;

namespace HostSonar
{
	// 情報保持型
	public partial class MyIO
	{
		#region Property

		/// <summary>
		/// start_host is the first node visited and end_host is the stop marker, which searchHost
		/// never compares.
		/// </summary>
		private unsafe MyHostStruct* start_host ;
	private unsafe MyHostStruct* end_host ;
	private string sIniKeyICMPVer ;
	private string sIniKeyPingCDis ;
	private string sIniKeyPingTO ;
	private string sIniKeyPingRtry ;
	private string sIniKeyPingTTL ;
	private string sIniKeyPortListCnt ;
	private string sIniKeyPortNum ;
	private string sIniKeyPortPcol ;
	private string sIniKeyPortCDis ;
	private string sIniKeyPortTO ;
	private string sIniKeyTermListCnt ;
	private string sIniKeyTerm ;
	private string sIniKeyAccount ;
	private string sEN_Mail ;
	private string sEN_MBox ;
	private string sEN_SysErr ;
	private string sEN_LANMes ;
	private string sEN_APR;
	private string strARPPath;
	private string sMesDistCount ;
	private string sMesDistList ;
	private string sMessage;
	private string sSender;
	private string sDestination_1 ;
	private string sDestination_2 ;
	private string sDestination_3 ;
	private string sTitle;
	private string sText ;
	private string sSMTPServer ;
	private string sPortNum_SMTP ;
	private string sConnectMethod ;
	private string sUserID ;
	private string sPass ; 
	private string sPOPServer ;
	private string sPortNum_POP ;
	private string sSysErr;
	private string sStartService ;
	private string sExpiryDate ;
	private string sExecuteTime;
	private string sLogFlg;
	private string sLogSysErrorFlg;
	private string sLogpath ;
	private string sLogType ;
	private string sIcon;
	private string sCheckPing ;
	private string sCheckTcp ;
	private string sCheckUdp ;
	#endregion


  

      
    
		public MyIO()
		{
			InitIniVariable();
		}


		
	
		/// <summary>
		/// Returns the first node from start_host up to, but not including, end_host whose host
		/// address text equals sHostName exactly. Returns null if none matches or if start_host
		/// equals end_host.
		/// </summary>
		private unsafe MyHostStruct* searchHost( string sHostName)
		{
			MyHostStruct* ret = null ;
			MyHostStruct* temp = start_host ;
			MyHostStruct* temp2 ;
			
			while ( temp != end_host){
				// The next-node pointer is read from a fixed byte offset before the comparison, so
				// the walk can continue without using the struct's named fields.
				temp2 = *( MyHostStruct**)((byte*)temp + 132) ; //次のリスト位置へ

				if ( Module1.GetString(temp->sHostAddress) == sHostName){
					ret = temp ;

					break ;
				}
				temp = temp2 ;
			}
		
			
			
			
			return ret ;
		}
		
		
		/// <summary>
		/// Returns true when sIP is valid. nICMP 0 means IPv4 and any other value means IPv6.
		/// </summary>
		internal bool IPAddressCheck( string sIP, int nICMP)
		{
			string[] temp = null ;
			string[] temp2 = null;
			string[] temp3 = new string [1] ;
			string[] temp4;
			char[ ] c;	
			
			int i, j;
			bool ret = true ;
			
			if ( nICMP == 0){
				// The character check runs first so that int.Parse in IPAddressFormat only ever
				// sees digits. With at most 15 characters a group holds at most 9 digits, as in
				// "1.1.1.999999999", which fits an int and is then rejected as over 255.
				if ( TextErrorCheckColon( sIP) == false){
					ret = false ;
					return ret ;
				}
				if (IPAddressFormat(sIP, nICMP) == false){
					ret = false ;
					return ret ;
				}
			}
			else{
				temp = new string[ 1] ;
				temp[0] = "%";
				// Any other nICMP is IPv6. Only the text before the first '%' is examined.
				temp2 = sIP.Split(temp, StringSplitOptions.None) ;
			
				temp3[0] = ":";
				// Example: "fe80::1%3" becomes "fe80::1" and then the groups "fe80", "", "1". More
				// than eight groups is rejected.
				temp4 = temp2[0].Split(temp3, StringSplitOptions.None) ;
				if ( temp4.Length <= 8 ){

					j = 0 ;
					// At most one empty group is allowed between the first and the last one, so "::"
					// may appear once. A leading or trailing empty group is not counted.
					for ( i= 1 ; i < temp4.Length-1 ; i ++)
					{
						if ( temp4[i] == string.Empty){
							j ++ ;
							if ( j> 1 ){
								ret = false ;
								return ret ;
							}
						}
					}
				
				
					for ( i = 0 ; i < temp4.Length ; i++)
					{
						c = temp4[i].ToLower().ToCharArray() ;
						// Each group is at most 4 characters, all hex digits, in either case.
						if ( c.Length  <= 4){
							for ( j = 0 ; j < c.Length ; j++)
							{
								if ( IPv6TextCheck( c) == false){
									ret = false;
									return ret ;
								}
							}
						}
						else{
							ret = false ;
							return ret ;
						}
					}
				}
				else{
					ret = false ;
					return ret ;
				}
			}
			
			return ret ;
		}


		/// <summary>
		/// Returns false if any character lies outside '0' to '9' and 'a' to 'f'. Upper-case
		/// letters fail, so callers lower-case first. An empty array passes.
		/// </summary>
		private bool IPv6TextCheck( char[] str)	//対象文字列の数値范囲外チェック
		{
			int i ;			
			bool ret = true ;
			for ( i = 0 ; i < str.Length ; i++)
			{
				if ( ( str[i] < '0') || ( str[i]  > '9')){
					if ( ( str[i] < 'a') || ( str[i]> 'f')){
						ret = false ;
					}
				}
			}
			
			return ret ;
		}

		/// <summary>
		/// Checks dotted IPv4 form only when nICMP is 0. For any other value it returns true
		/// without looking at str.
		/// </summary>
		private bool IPAddressFormat( string str, int nICMP)	//IPアドレス形式チェック
		{
			bool ret = true ;
			
			string[] temp = null ;
						
			int i,j =0;

			
			if ( nICMP == 0){
				if ( str.Length > 15) {
					ret = false ;
				}
				else{
				
				
					temp = new string[4] ;

					// Cuts the text before each of the first three dots into temp[0] to temp[2].
					// Fewer than three dots fails here.
					for ( i = 0 ; i < 3 ; i ++)
					{
						j = str.IndexOf(".");
						if ( j == -1){
							temp = null ;
							ret = false ;
							return ret ;
						}
						temp[i] = str.Substring(0, j);
						str = str.Remove( 0, j + 1);
					}

					// A fourth dot means more than four groups, as in "1.2.3.4.5".
					if ( str.Contains(".")){
						temp = null ;
						ret = false ;
						return ret ;
					}

					temp[3] = str ;

					for ( i = 0 ; i < 4  ; i ++)
					{

                        // Empty groups, as in "1..2.3", are rejected before int.Parse, which would
                        // throw on them.
                        if (temp[i] == string.Empty)
                        {
                            temp = null;
                            ret = false;
                            return ret;
                        }
						
						if ( (int.Parse(temp[i]) < 0) || ( int.Parse( temp[i] ) > 255) )
						{
							temp = null ;
							ret = false ;
							return ret ;
						}
					}
					temp = null ;
				}
			}

			return ret ;
		}
		/// <summary>
		/// Accepts only digits and '.', so any other character, including a sign or a space, gives
		/// false. An empty string passes, leaving its rejection to IPAddressFormat.
		/// </summary>
		private bool TextErrorCheckColon( string str)	//対象文字列の数値范囲外チェック（区切り文字対応）
		{
			//区切り文字を入れた独自の方法
			
			
			int l = str.Length ;
			int i;
			bool ret = true ;

			for ( i = 0 ; i < l ; i++)
			{
				if ( ( str[i] < '0') || ( str[i]  > '9')){
					if ( str[i] != '.'){
						ret = false  ; 
					}
				}
			}

		return ret ;
		}

		/// <summary>
		/// Writes nDefault to *nVal only when the text does not parse. An out-of-range number
		/// returns false but leaves the parsed value in *nVal, so callers must check the result.
		/// </summary>
		private unsafe bool myStrToInt( string str, int* nVal, int nMin, int nMax, int nDefault)
		{
			//上下限つきはデフォルト値強制セード付き
			bool ret ;
			if ( myStrToInt( str, nVal) == false){
				*nVal =  nDefault ;	//instの時
				ret = false ;
			}
			else{
				if ( (*nVal > nMax) || ( *nVal < nMin) ){
					ret = false ;
				}
				else{
					ret = true ;
				}
			}

			return ret ;
		}

		/// <summary>
		/// Same range test as the overload above, but nothing is written to *nVal here when parsing
		/// fails.
		/// </summary>
		private unsafe bool myStrToInt( string str, int* nVal, int nMin, int nMax)
		{
			//上下限つき
			bool ret;
			if (  myStrToInt( str, nVal) == false){
				ret = false ;
			}
			else{
				if ( (*nVal > nMax) || ( *nVal < nMin) ){
					ret = false ;
				}
				else{
					ret = true ;
				}
			}

			return ret ;
		}
		
		/// <summary>
		/// Fills pAdList with valid entries read from keys "Mes_Dest0" to "Mes_Dest" plus
		/// nListCount-1, and returns how many were stored. The array must hold at least nListCount
		/// elements.
		/// </summary>
		private unsafe int GetAddressList( MyAddressList* pAdList,int nListCount, string sHostName, string sPath)
			//pAdList宛先リスト構造体先頭ポインタ
			//nListCount 宛先リスト数
			//sHostName　監視リスト名
			//sPath 	監視リストファイルパス
		{
			
			int nSize = 0 ;
			string[] temp= null;
			int i ;
			string temp2 = null;
			string[] temp3 = new string[1] ;	//リスト要素分割
		 
			for ( i = 0 ; i < nListCount ; i ++){
				temp2 = GetIniData( sHostName, "Mes_Dest" + i, sPath, "0"); //リスト要素取得

				temp3[0] = ",";
				temp = temp2.Split(temp3, StringSplitOptions.None) ;//リスト要素分割
							
				//要素分割チェック
				if ( temp.Length != 2 ){
					continue ;
				}

				//IPアドレス形式チェック(IPv4かIPv6)
				if ( IPAddressCheck( temp[0], 0) == false && IPAddressCheck( temp[0], 1) == false ){
					continue ;
				}
				//宛先リスト要素に値を入れていく
				Module1.SetString(&(pAdList + nSize)->MailAddress, temp[0]);
				(pAdList + nSize)->bProfile = myStrToBool(temp[1],true);
				nSize ++ ;
			}
						
			return nSize ;
		}

		/// <summary>
		/// Formats nData in decimal and hands it to the string overload, so both overloads store
		/// values the same way.
		/// </summary>
		public void SetSaveIniFile( string sHostName, string sKey, int nData, string sPath)
		{
			string str = nData.ToString() ;
			this.SetSaveIniFile( sHostName, sKey, str, sPath) ;

		}
		//ヘルパ型変換関数
		private string myIntToStr( int num)
		{
			// Pads to two digits by prefixing "00" and keeping the last two characters: 5 gives
			// "05", 42 gives "42" and 123 gives "23".
			string temp = null;
			
			temp = "00" + num ;
			temp = temp.Substring( temp.Length - 2, 2);
						
			return temp ;
		}

		

		/// <summary>
		/// Sets every INI key-name field. The constructor calls it, so no key is null when reads or
		/// writes begin.
		/// </summary>
		private void InitIniVariable()
		{
			sIniKeyICMPVer = "ICMP_VERSION";
			sIniKeyPingCDis = "PING_DISTANCE";
			sIniKeyPingTO = "PING_TIMEOUT";
			sIniKeyPingRtry = "PING_RETRY";
			sIniKeyPingTTL = "PING_TTL";
			sIniKeyPortListCnt = "PORT_LISTCOUNT";
			sIniKeyPortNum = "PORT_NUMBER";
			sIniKeyPortPcol = "PORT_PROTOCOL" ;
			sIniKeyPortCDis = "PORT_DISTANCE";
			sIniKeyPortTO = "PORT_TIMEOUT";
			sIniKeyTermListCnt =  "TERM_LISTCOUNT";
			sIniKeyTerm = "TERM_TERM";
			sIniKeyAccount = "TERM_ACCOUNT";
			sEN_Mail ="EN_MAIL" ;
			sEN_MBox = "EN_MBOX";
			sEN_SysErr = "EN_SYSERR";
			sEN_LANMes = "EN_LANMES";
			sEN_APR = "EN_APR";

			strARPPath = "ARPPATH" ;

			sMesDistCount = "MES_LISTCOUNT";
			sMesDistList = "MES_DIST";
			sMessage = "MESSAGE" ;
			sSender = "SENDER";
			sDestination_1 = "DESTINATION_1";
			sDestination_2 = "DESTINATION_2";
			sDestination_3 = "DESTINATION_3";
			sTitle ="TITLE" ;
			sText = "TEXT";
			sSMTPServer = "SMTP_SERVER" ;
			sPortNum_SMTP = "SMTP_PORT";
			sConnectMethod = "CONNECT_METHOD" ;
			sUserID =  "USER_ID" ;
			sPass = "PASS" ;
			sPOPServer = "POP_SERVER";
			sPortNum_POP = "POP_PORT";
			sSysErr = "INFO_SYSERR";
			sStartService = "INFO_START_SERVICE";
			sExpiryDate = "INFO_EXPIRTY";
			sExecuteTime = "INFO_EXECUTE";
			sLogFlg = "LOG_FLAG";
			sLogSysErrorFlg = "LOG_SYSERR_FLAG";
			sLogpath = "LOG_PATH";
			sLogType = "LOG_TYPE";
			sIcon = "ICON_INDEX";
			sCheckPing = "PING_CHECK";
			sCheckTcp = "TCP_CHECK";
			sCheckUdp = "UDP_CHECK";

		}			
		
		
      
       

		

	}
}
