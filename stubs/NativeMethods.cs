// Stand-in for the Windows shell32 calls SHFileOperation and SHChangeNotify that
// Win32/Shell/ShellFileOperation.cs makes through NativeMethods; there is no shell32 here. This is
// managed code that really does the job on the double-NUL-terminated path lists: copy, move, rename
// or delete each source (pairwise with the destination list when MultiDestFiles is set and both
// lists are as long, else into the one destination folder). Differences from the Windows shell: no
// dialogs (an existing destination file is replaced, a missing destination folder is created), a
// source that does not exist is skipped, "delete to the recycle bin" (AllowUndo) is a plain delete,
// and the first failure stops the run and is returned as a nonzero result. SHChangeNotify has
// nothing to notify and does nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Zalnetra.Win32
{
    internal static class NativeMethods
    {
        private const uint FO_MOVE = 0x0001;
        private const uint FO_COPY = 0x0002;
        private const uint FO_DELETE = 0x0003;
        private const uint FO_RENAME = 0x0004;
        private const ushort FOF_MULTIDESTFILES = 0x0001;

        public struct shellOperation
        {
            public IntPtr hWnd;
            public uint wfunc;
            public IntPtr pFrom;
            public IntPtr pTo;
            public ushort fFlags;
            public int fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }

        public static int SHFileOperation(ref shellOperation operation)
        {
            List<string> sources = ReadList(operation.pFrom);
            List<string> targets = ReadList(operation.pTo);
            bool pairwise = (operation.fFlags & FOF_MULTIDESTFILES) != 0 && targets.Count == sources.Count;
            operation.fAnyOperationsAborted = 0;
            try
            {
                for (int i = 0; i < sources.Count; i++)
                {
                    string source = sources[i];
                    bool isFolder = Directory.Exists(source);
                    if (!isFolder && !File.Exists(source))
                        continue;
                    if (operation.wfunc == FO_DELETE)
                    {
                        if (isFolder)
                            Directory.Delete(source, true);
                        else
                            File.Delete(source);
                        continue;
                    }

                    string target = pairwise || operation.wfunc == FO_RENAME ? targets[i] : Path.Combine(targets[0], Path.GetFileName(source));
                    string folder = Path.GetDirectoryName(target);
                    if (!string.IsNullOrEmpty(folder))
                        Directory.CreateDirectory(folder);
                    if (operation.wfunc == FO_COPY)
                    {
                        if (isFolder)
                            return 1;
                        File.Copy(source, target, true);
                    }
                    else if (operation.wfunc == FO_MOVE || operation.wfunc == FO_RENAME)
                    {
                        if (isFolder)
                        {
                            Directory.Move(source, target);
                        }
                        else
                        {
                            if (File.Exists(target) && !SameFile(source, target))
                                File.Delete(target);
                            File.Move(source, target);
                        }
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
            catch (Exception)
            {
                return 1;
            }
            return 0;
        }

        public static void SHChangeNotify(uint eventId, uint flags, IntPtr item1, IntPtr item2)
        {
        }

        // Reads "a\0b\0\0" (UTF-16) from unmanaged memory into {"a", "b"}.
        private static List<string> ReadList(IntPtr list)
        {
            List<string> paths = new List<string>();
            if (list == IntPtr.Zero)
                return paths;
            int offset = 0;
            while (true)
            {
                string path = Marshal.PtrToStringUni(new IntPtr(list.ToInt64() + offset));
                if (path.Length == 0)
                    break;
                paths.Add(path);
                offset += (path.Length + 1) * 2;
            }
            return paths;
        }

        private static bool SameFile(string first, string second)
        {
            return string.Equals(Path.GetFullPath(first), Path.GetFullPath(second), StringComparison.Ordinal);
        }
    }
}
