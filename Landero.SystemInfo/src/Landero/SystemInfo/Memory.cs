/*
 * Reads physical, page-file and virtual memory figures through the kernel32 memory-status calls
 * and keeps them in fields. 更新 refills all six figures at once, choosing the 64-bit Ex call or the
 * older 32-bit call by platform. Each property calls 更新 only if no update has happened yet, so
 * after the first read the values stay fixed until 更新 is called again. The three usage properties
 * turn a free/total pair into a whole percentage.
 */
using Strings;
using System;
using System.Runtime.InteropServices;

namespace Landero.SystemInfo
{
    [種類(DocUrl = "/plugins/systeminfo/memory.htm")]
    public class メモリ : ILanderoStaticClass, ILanderoClass
    {
        /// <summary>
        /// Field order must match the native layout filled by GlobalMemoryStatus; C# structs
        /// default to sequential layout, so the fields are marshalled in declaration order with
        /// 32-bit sizes.
        /// </summary>
        private struct MemoryStatus
        {
            public int Length;
            public int MemoryLoad;
            public uint TotalPhys;
            public uint AvailPhys;
            public uint TotalPageFile;
            public uint AvailPageFile;
            public uint TotalVirtual;
            public uint AvailVirtual;
        }

        /// <summary>
        /// The 64-bit counterpart filled by GlobalMemoryStatusEx, with the same leading fields
        /// widened to ulong.
        /// </summary>
        private struct MemoryStatusEx
        {
            public int Length;
            public int MemoryLoad;
            public ulong TotalPhys;
            public ulong AvailPhys;
            public ulong TotalPageFile;
            public ulong AvailPageFile;
            public ulong TotalVirtual;
            public ulong AvailVirtual;
            public ulong AvailExtendedVirtual;
        }


        [DllImport("kernel32")]
        static extern void GlobalMemoryStatus(ref MemoryStatus buf);
        [DllImport("kernel32")]
        static extern int GlobalMemoryStatusEx(ref MemoryStatusEx lpBuffer);

        /// <summary>
        /// Set only by 更新; while it is false, the first property read triggers a refresh.
        /// </summary>
        bool mUpdated;
        bool mNT;
        long mTotalPhysical;
        long mFreePhysical;
        long mTotalPageFile;
        long mFreePageFile;
        long mTotal;
        long mFree;

        public メモリ()
        {
            OperatingSystem os = Environment.OSVersion;
            // Unix (Mono) takes the Ex call too: the kernel32 stand-in has it, and only its 64-bit
            // fields hold memory above 4 GB.
            mNT = os.Platform == PlatformID.Win32NT || os.Platform == PlatformID.Unix;
        }

        [自分("を")]
        public void 更新()
        {
            if (mNT)
            {
                MemoryStatusEx MemStat = new MemoryStatusEx();
                // GlobalMemoryStatusEx requires Length to hold the structure size, so it is set to
                // the marshalled size before the call.
                MemStat.Length = Marshal.SizeOf(MemStat);
                GlobalMemoryStatusEx(ref MemStat);

                // The ulong values are cast to long, so any figure up to long.MaxValue carries
                // over unchanged.
                mTotalPhysical = (long)MemStat.TotalPhys;
                mFreePhysical = (long)MemStat.AvailPhys;
                mTotalPageFile = (long)MemStat.TotalPageFile;
                mFreePageFile = (long)MemStat.AvailPageFile;
                mTotal = (long)MemStat.TotalVirtual;
                mFree = (long)MemStat.AvailVirtual;
            }
            else
            {
                MemoryStatus MemStat = new MemoryStatus();
                MemStat.Length = Marshal.SizeOf(MemStat);
                GlobalMemoryStatus(ref MemStat);

                // The uint fields widen to long implicitly, so values up to uint.MaxValue stay
                // positive.
                mTotalPhysical = MemStat.TotalPhys;
                mFreePhysical = MemStat.AvailPhys;
                mTotalPageFile = MemStat.TotalPageFile;
                mFreePageFile = MemStat.AvailPageFile;
                mTotal = MemStat.TotalVirtual;
                mFree = MemStat.AvailVirtual;
            }
            mUpdated = true;
        }

        public long 総物理領域
        {
            get
            {
                if (!mUpdated) { 更新(); }
                return mTotalPhysical;
            }
        }
        public long 空き物理領域
        {
            get
            {
                if (!mUpdated) { 更新(); }
                return mFreePhysical;
            }
        }
        public int 物理使用率
        {
            get
            {
                if (!mUpdated) { 更新(); }
                // The result truncates toward zero: 3 GB free of 8 GB gives (1 - 0.375) * 100 =
                // 62.5, returned as 62.
                return (int)((1.0-((double)mFreePhysical / (double)mTotalPhysical))*100);
            }
        }

        public long 総ページ領域
        {
            get
            {
                if (!mUpdated) { 更新(); }
                return mTotalPageFile;
            }
        }
        public long 空きページ領域
        {
            get
            {
                if (!mUpdated) { 更新(); }
                return mFreePageFile;
            }
        }
        public int ページ領域使用率
        {
            get
            {
                if (!mUpdated) { 更新(); }
                // Same formula over the page-file pair; 1 GB free of 4 GB gives 75.
                return (int)((1.0 - ((double)mFreePageFile / (double)mTotalPageFile))*100);
            }
        }

        public long 総領域
        {
            get
            {
                if (!mUpdated) { 更新(); }
                return mTotal;
            }
        }
        public long 空き領域
        {
            get
            {
                if (!mUpdated) { 更新(); }
                return mFree;
            }
        }
        public int 使用率
        {
            get
            {
                if (!mUpdated) { 更新(); }
                // Same formula over the virtual totals, e.g. 512 MB free of 2048 MB gives 75.
                return (int)((1.0 - ((double)mFree / (double)mTotal))*100);
            }
        }
    }
}
