/*
 * Runs a WMI query and, for each returned object whose numeric property parses to 5, collects
 * another property's text plus a fixed suffix. MciPlayer uses this list to choose the drive letter
 * it names in its MCI commands.
 */
using System;
using System.Collections.Generic;
using System.Management;
using Resources.Text;

namespace Internals
{
    internal class DriveScanner
    {

        /// <summary>
        /// CD-ROMドライブ情報取得クラスを初期化します。
        /// </summary>
        public DriveScanner()
        {
            ListDrives();
        }

        /// <summary>
        /// CD-ROMドライブを列挙、そのリストを返します。
        /// </summary>
        internal List<string> ListDrives()
        {
            List<string> strList = new List<string>();
            ManagementObjectCollection mc = SearchOp();

            foreach (ManagementObject mo in mc)
            {
                if (Int32.Parse(mo[StringTable.GetString28()].ToString()) == 5)
                {
                    strList.Add(mo[StringTable.GetString29()].ToString() + StringTable.GetString30());
                }
            }

            return strList;
        }

        ManagementObjectCollection SearchOp()
        {
            // A new searcher is built on each call, so every ListDrives result reflects the drives
            // present at that moment.
            ManagementObjectSearcher mos = new ManagementObjectSearcher(StringTable.GetString31());

            return mos.Get();
        }
    }
}
