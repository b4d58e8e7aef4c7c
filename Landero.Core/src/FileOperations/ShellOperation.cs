using System;
using System.Runtime.InteropServices;

namespace FileOperations
{
    static class ShellOperation
    {
        /// <summary>
        /// CharSet.Unicode binds the wide-character entry point, which matches the LPWStr string
        /// fields of FileOpStruct.
        /// </summary>
        [DllImport("Shell32.dll", EntryPoint = "SHFileOperation", CharSet = CharSet.Unicode)]
        static extern int SHFileOperation(ref FileOpStruct p);

        /// <summary>
        /// These values are the shell's FO_MOVE, FO_COPY, FO_DELETE and FO_RENAME codes and are
        /// passed through unchanged.
        /// </summary>
        enum FileOperationType : uint
        {
            None = 0,
            Move = 1,
            Copy = 2,
            Delete = 3,
            Rename = 4
        }

        /// <summary>
        /// Backed by ushort because the native flags field is a 16-bit WORD; a wider type would
        /// shift every field after it.
        /// </summary>
        enum FileOpFlags : ushort
        {
            MultiDestination = 0x0001,
            ConfirmMouse = 0x0002,
            Silent = 0x0004,
            RenameOnCollision = 0x0008,
            NoConfirmation = 0x0010,
            WantMappingHandle = 0x0020,
            AllowUndo = 0x0040,
            FilesOnly = 0x0080,
            SimpleProgress = 0x0100,
            NoConfirmMakeDir = 0x0200,
            NoErrorUi = 0x0400,
            NoCopySecurity = 0x0800,
            NoRecursion = 0x1000,
            NoConnectedElements = 0x2000,
            WantNukeWarning = 0x4000,
            NoRecurseReparse = 0x8000
        }

        /// <summary>
        /// Default sequential layout is marshalled as SHFILEOPSTRUCT, so field order and types must
        /// stay exactly as they are.
        /// </summary>
        struct FileOpStruct
        {
            IntPtr WindowHandle;
            public FileOperationType Operation;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string From;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string To;
            public FileOpFlags Flags;
            bool AnyOperationsAborted;
            IntPtr NameMappings;
            [MarshalAs(UnmanagedType.LPWStr)]
            string ProgressTitle;
        }

        /// <summary>
        /// Every method reuses this one instance, so any field a method does not assign keeps the
        /// value left by the previous call.
        /// </summary>
        static FileOpStruct fileOp;

        public static void CopyFile(string source, string destination, bool silent)
        {
            // AllowUndo sends deletions to the recycle bin, and NoConfirmMakeDir creates missing
            // destination folders without asking.
            fileOp.Flags = FileOpFlags.AllowUndo | FileOpFlags.NoConfirmMakeDir;
            if (silent)
                fileOp.Flags |= FileOpFlags.Silent | FileOpFlags.NoConfirmation;
            // A destination with no directory part is resolved against the process's current
            // directory.
            if (brirevo.FileUtils.OnlyDirectory(destination).Length == 0)
                destination = brirevo.FileUtils.YenSuffix(System.IO.Directory.GetCurrentDirectory()) + destination;
            fileOp.Operation = FileOperationType.Copy;
            fileOp.From = source + Resources.StringTable.GetString0();
            fileOp.To = destination + Resources.StringTable.GetString0();
            SHFileOperation(ref fileOp);
        }

        public static void DeletePath(string path, bool silent)
        {
            fileOp.Flags = FileOpFlags.AllowUndo;
            if (silent)
                fileOp.Flags |= FileOpFlags.Silent | FileOpFlags.NoConfirmation;
            fileOp.Operation = FileOperationType.Delete;
            fileOp.To = Resources.StringTable.GetString1();
            fileOp.From = path + Resources.StringTable.GetString0();
            SHFileOperation(ref fileOp);
        }

        public static void DeleteEntry(string path, bool permanent)
        {
            fileOp.From = path + Resources.StringTable.GetString0();
            if (permanent)
            {
                if (System.IO.Directory.Exists(fileOp.From))
                {
                    System.IO.File.Delete(fileOp.From);
                    return;
                }
                else
                {
                    // AllowUndo is left out here, so the shell removes the item for good instead
                    // of recycling it.
                    fileOp.Flags = FileOpFlags.Silent | FileOpFlags.NoConfirmation;
                    fileOp.Operation = FileOperationType.Delete;
                }
            }
            else
            {
                fileOp.Flags = FileOpFlags.AllowUndo;
                fileOp.Operation = FileOperationType.Delete;
            }
            SHFileOperation(ref fileOp);
        }

        public static void RenameFile(string path, string newName, bool silent)
        {
            fileOp.Flags = FileOpFlags.AllowUndo;
            if (silent)
                fileOp.Flags |= FileOpFlags.Silent | FileOpFlags.NoConfirmation;
            fileOp.Operation = FileOperationType.Rename;
            fileOp.From = path + Resources.StringTable.GetString0();
            // GetFileName drops any folder in newName, so the renamed item stays in the source's
            // directory.
            fileOp.To = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), System.IO.Path.GetFileName(newName)) + Resources.StringTable.GetString0();
            SHFileOperation(ref fileOp);
        }
    }
}
