/*
 * Gives Landero scripts facts about the local host and the network. Host name and addresses come
 * from DNS, and MAC addresses come from a WMI query with an ARP fallback. Other members convert
 * between names and addresses, ping a target, report whether any network is available, and read or
 * set the default HTTP connection limit. Error texts, the WMI scope, the query, the property name
 * and the MAC format string all come from StringTable. The conversion methods wrap any failure in
 * LanderoException, while Ping swallows failures and returns false.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;

using App.Text;
using System.Net.NetworkInformation;


namespace Landero.Network
{
    /// <summary>
    /// ネットワークが利用可能かどうかを表示する
    /// </summary>
    ///<param name="Network">ネットワークが利用可能かどうかを表示する</param>
    [種類(DocUrl = "/network/network.htm")]
    public class ネットワーク : ILanderoStaticClass
    {

        /// <summary>
        /// Parses a dotted address into the 32-bit form SendARP expects.
        /// </summary>
        [DllImport("ws2_32.dll", ExactSpelling = true)]
        private static extern uint inet_addr(string addr);

        /// <summary>
        /// Returns zero on success. lPhyAddrLen goes in as the buffer size and comes back as the
        /// number of bytes written.
        /// </summary>
        [DllImport("iphlpapi.dll", ExactSpelling = true)]
        private static extern int SendARP(uint DestIP, uint SrcIP, [Out()] byte[] pMacAddr, ref int lPhyAddrLen);

        /// <summary>
        /// 現在のネットワーク　IPを取得する
        /// </summary>
        [要求動作(RequireActions.クエリ実行時)]
        public static string IPアドレス
        {
            get
            {
                // Takes the first address in resolver order, which can be IPv6 as well as IPv4.
                string[] ips = IPアドレス一覧;
                if (ips.Length == 0)
                {
                    throw new LanderoException(StringTable.GetString0());
                }

                return ips[0].ToString();
            }
        }


        /// <summary>
        /// 現在のネットワークについている全てのIPアドレス
        /// </summary>
        [要求動作(RequireActions.クエリ実行時)]
        public static string[] IPアドレス一覧
        {
            get
            {
                // Resolves the machine's own host name, so the list reflects what DNS reports for
                // this host rather than the interface list.
                IPHostEntry ipEntry = Dns.GetHostEntry(Dns.GetHostName());
                if (ipEntry.AddressList.Length == 0)
                {
                    throw new LanderoException(StringTable.GetString0());
                }

                string[] ips = new string[ipEntry.AddressList.Length];
                for (int i = 0; i < ipEntry.AddressList.Length; i++)
                {
                    ips[i] = ipEntry.AddressList[i].ToString();
                }

                return ips;
            }
        }

        /// <summary>
        /// 現在のネットワークのホスト名を取得する
        /// </summary>
        [要求動作(RequireActions.クエリ実行時)]
        public static string ホスト名
        {
            get
            {
                return Dns.GetHostName();
            }
        }



        /// <summary>
        /// 指定したアドレス（IPでもホスト名でも）を名前解決して返す
        /// </summary>
        [自分("で"),]
        public static string 解決(
          [を]string IPアドレス
          )
        {
            try
            {
                // Accepts either a name or an address. Any exception, including an invalid
                // argument, is rethrown wrapped in LanderoException.
                return Dns.GetHostEntry(IPアドレス).HostName;
            }
            catch (Exception ex)
            {
                throw new LanderoException(ex);
            }
        }

        /// <summary>
        /// 現在のネットワークのMACアドレスを取得する
        /// </summary>
        public static string MACアドレス
        {
            get
            {
                // The WMI result is preferred, and its first adapter's value is returned. The ARP
                // path runs only when the query returned no rows. It can return null if SendARP
                // fails.
                string[] macs = MACアドレス取得();
                if (macs != null) return macs[0];
                else
                {
                    IPHostEntry ipEntry = Dns.GetHostEntry(Dns.GetHostName());
                    if (ipEntry.AddressList.Length == 0)
                    {
                        // Unlike the other properties this throws ApplicationException, not
                        // LanderoException.
                        throw new ApplicationException(StringTable.GetString0());
                    }
                    return MACアドレスをARPで取得(ipEntry.AddressList[0].ToString());
                }


            }
        }


        /// <summary>
        /// 指定したローカルのIPアドレスのMACアドレスを取得する
        /// </summary>
        [自分("で"),]
        public static string MACアドレスを取得(
          [から]string ローカルIPアドレス
          )
        {
            return MACアドレスをARPで取得(ローカルIPアドレス);
        }
        private static string MACアドレスをARPで取得(string IPアドレス)
        {

            uint dstIP = inet_addr(IPアドレス);
            byte[] ab = new byte[6];
            int lAb = 6;

            // A nonzero result (no reply, or an unreachable or invalid address) yields null
            // instead of an exception.
            if (SendARP(dstIP, 0, ab, ref lAb) != 0)
                return null;
            // Formats all six bytes, even if lAb came back smaller.
            return string.Format(StringTable.GetString1(), ab[0], ab[1], ab[2], ab[3], ab[4], ab[5]);
        }


        private static string[] MACアドレス取得()
        {
            ManagementScope scope = new ManagementScope(StringTable.GetString2());
            // Connect and the query are not guarded, so WMI failures propagate to the MACアドレス
            // caller.
            scope.Connect();

            ObjectQuery qry = new ObjectQuery(StringTable.GetString3());
            ManagementObjectSearcher get = new ManagementObjectSearcher(scope, qry);
            ManagementObjectCollection data = get.Get();

            // Null here is the signal that makes MACアドレス fall back to ARP.
            if (data.Count == 0) return null;
            List<string> strs = new List<string>();
            foreach (ManagementObject adptor in data)
            {
                strs.Add(adptor.GetPropertyValue(StringTable.GetString4()).ToString());
            }
            return strs.ToArray();
        }


        /// <summary>
        /// 指定位　アドレス（IPかホスト名）からホスト名を取得する
        /// </summary>        
        [自分("で")]
        [補語("ホスト名へ")]
        [手順("変換")]
        public static string ホスト名へ変換
            (
            [を]string アドレス
            )
        {
            try
            {
                return Dns.GetHostEntry(アドレス).HostName;
            }
            catch (Exception ex)
            {
                throw new LanderoException(ex);
            }
        }

        /// <summary>
        /// 指定位　アドレス（IPかホスト名）からIPアドレスを取得する
        /// </summary>
        [自分("で")]
        [補語("IPアドレスへ")]
        [手順("変換")]
        public static string IPアドレスへ変換
            (
            [を]
            string ホスト名
            )
        {
            try
            {
                // An empty address list raises an index error, which is wrapped in
                // LanderoException like lookup failures.
                return Dns.GetHostEntry(ホスト名).AddressList[0].ToString();
            }
            catch (Exception ex)
            {
                throw new LanderoException(ex);
            }
        }


        /// <summary>
        /// 指定した間隔でネットワーク接続を確認する
        /// </summary>
        /// <param name="アドレス">PingをするIPもしくはFQDN</param>
        /// <param name="間隔">応答を待つ最大時間（ミリ秒）</param>
        /// <returns>間隔内に応答があり、Pingが成功した場合は[true]そうでない場合は[false]</returns>
        [自分("で")]
        [動詞("Ping", "ピング")]
        [要求動作(RequireActions.クエリ実行時)]
        public bool Ping
        (
          [へ]string アドレス,
          [までAttribute()][省略]
        int 間隔

        )
        {
            // This is an instance method, unlike the static members around it.
            Ping p = new Ping();

            try
            {
                // 間隔 is the timeout in milliseconds; left out (0), Send's own default timeout is used.
                PingReply pr = 間隔 == 0 ? p.Send(アドレス) : p.Send(アドレス, 間隔);

                // Any status except Success, such as a timeout or an unreachable destination,
                // gives false.
                return pr.Status == IPStatus.Success;
            }
            catch (Exception) { }

            return false;
        }


        /// <summary>
        /// ネットワークの利用状態を表示する
        /// </summary>
        public static bool ネットワーク利用状態
        {
            get
            {
                // True when any interface is up and is not loopback or tunnel. It does not test
                // reachability of any host.
                return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
            }
        }
        /// <summary>
        /// ネットワークの同時接続数を表示／設定する
        /// </summary>
        public static int 同時接続数
        {
            get
            {
                // The limit is process-wide and applies to service points created after it is set.
                // Non-positive values are rejected by ServicePointManager.
                return ServicePointManager.DefaultConnectionLimit;
            }
            set
            {
                ServicePointManager.DefaultConnectionLimit = value;
            }
        }
    }
}
