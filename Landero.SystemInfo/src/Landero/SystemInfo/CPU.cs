/*
 * Reports processor load from a performance counter set up in the constructor, and reads four
 * values from one local-machine registry key. Every registry property opens the key, reads one
 * value and closes it again, so nothing is cached between reads.
 */
using Strings;
using Microsoft.Win32;
using System.Diagnostics;

namespace Landero.SystemInfo
{
    [種類(DocUrl = "/plugins/systeminfo/cpu.htm")]
    public class CPU : ILanderoStaticClass, ILanderoClass
    {
        private PerformanceCounter mPC;

        public CPU()
        {
            mPC = new PerformanceCounter();
            mPC.CategoryName = LocalizedStrings.GetString21();
            mPC.CounterName = LocalizedStrings.GetString22();
            mPC.InstanceName = LocalizedStrings.GetString23();
            // For counters computed from two samples, the first NextValue returns 0; calling it
            // here primes the counter so the first read of 使用率 already has an earlier sample.
            mPC.NextValue();
        }

        public float 使用率
        {
            // Usage is reported as 100 minus the counter reading, so a reading of 30 gives 70.
            get { return 100f - mPC.NextValue(); }
        }

        private const string hKeyName = "HARDWARE\\DESCRIPTION\\System\\CentralProcessor\\0";

        public string 名前
        {
            get
            {
                RegistryKey hKey = Registry.LocalMachine.OpenSubKey(LocalizedStrings.GetString24());
                string ret = (string)hKey.GetValue(LocalizedStrings.GetString25());
                hKey.Close();
                return ret.Trim();
            }
        }
        public string 識別名
        {
            get
            {
                RegistryKey hKey = Registry.LocalMachine.OpenSubKey(LocalizedStrings.GetString24());
                string ret = (string)hKey.GetValue(LocalizedStrings.GetString26());
                hKey.Close();
                return ret.Trim();
            }
        }
        public string クロック
        {
            get
            {
                RegistryKey hKey = Registry.LocalMachine.OpenSubKey(LocalizedStrings.GetString24());
                // The value is read as an int and turned into decimal text with a localized suffix
                // appended, so 2400 gives "2400" followed by that suffix; unlike the other three
                // values it is not trimmed.
                string ret = ((int)hKey.GetValue(LocalizedStrings.GetString27())).ToString() + LocalizedStrings.GetString28();
                hKey.Close();
                return ret;
            }
        }
        public string メーカ
        {
            get
            {
                RegistryKey hKey = Registry.LocalMachine.OpenSubKey(LocalizedStrings.GetString24());
                string ret = (string)hKey.GetValue(LocalizedStrings.GetString29());
                hKey.Close();
                return ret.Trim();
            }
        }
    }
}
