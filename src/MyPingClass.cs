/*
 * Sends ICMP echo requests to one address and records whether any reply arrived. SetMember stores
 * the limits first. SendPing then runs as a thread body and stops at the first success, at the
 * attempt count or at the monitoring time. GetResult is read once SendPing has finished, and
 * Dispose releases the Ping that SendPing created.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Net.NetworkInformation;

namespace HostSonar
{
	/// <summary>
	/// Ping発射クラス
	/// </summary>
	public class MyPingClass : System.IDisposable
	{
		private int nCount;					//エコー要求の最大回数
		private string sAddress;			//リモートホストのアドレス
		private int nTimeMonitoring;		//監視時間(ms)。過ぎたら次のエコー要求を送らない
		private int nTimeCycle;				//応答が無かったときに次のエコー要求を送るまでの間隔(ms)
		private int nTimeoutLimit;			//1回のエコー要求のタイムアウト(ms)
		private bool bResult;				//応答があればtrue
		private Ping ping;

		//メンバを設定する(pingTypeはアドレスの形式から決まるので使わない)
		public void SetMember(int count, string address, int timeMonitoring, int timeCycle, int timeoutLimit, int pingType)
		{
			nCount = count;
			sAddress = address;
			nTimeMonitoring = timeMonitoring;
			nTimeCycle = timeCycle;
			nTimeoutLimit = timeoutLimit;
		}

		//Pingを発射する(スレッド本体)。最初の応答で終わる
		public void SendPing()
		{
			Stopwatch sw = Stopwatch.StartNew();
			bResult = false;
			ping = new Ping();
			// Both limits are checked before each attempt, so the last request can run past
			// nTimeMonitoring. For example, count 5, monitoring 2000, cycle 1000 and every send
			// timing out after 500 give attempts at about 0 and 1500 ms; the check at about 2000
			// then ends the loop.
			for (int i = 0; i < nCount && sw.ElapsedMilliseconds < nTimeMonitoring; i++) {
				if (i > 0) {
					Thread.Sleep(nTimeCycle);
				}
				try {
					if (ping.Send(sAddress, nTimeoutLimit).Status == IPStatus.Success) {
						bResult = true;
						break;
					}
				}
				catch (Exception) {
					//Pingを発射できないアドレスは応答無しとする
					break;
				}
			}
		}

		//結果を取得する
		public bool GetResult()
		{
			return bResult;
		}

		//リソースを解放するディスポーザ
		public void Dispose()
		{
			// When SendPing never ran, ping is still null and nothing is released.
			if (ping != null) {
				ping.Dispose();
			}
		}
	}
}
