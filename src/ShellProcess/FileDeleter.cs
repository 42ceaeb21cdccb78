using System;
using System.IO;

namespace Zalnetra.ShellProcess
{
    /// <summary>
    /// The file helpers the conversion flows and the video library use: existence checks, names
    /// and folders of a path, sizes, free space and deleting.
    /// </summary>
    static class FileDeleter
    {
        /// <summary>
        /// True for an existing folder or file; false for an unset (null or empty) path.
        /// </summary>
        public static bool Exists(string path)
        {
            if (String.IsNullOrEmpty(path))
                return false;
            return Directory.Exists(path) || File.Exists(path);
        }

        public static bool FileExists(string file)
        {
            return File.Exists(file);
        }

        public static void DeleteFile(string file)
        {
            File.Delete(file);
        }

        public static double GetFileSize(string file)
        {
            return new FileInfo(file).Length;
        }

        /// <summary>
        /// Free bytes on the drive that holds the path, or that a path's first letters name
        /// (callers pass the root of the output path).
        /// </summary>
        public static double GetFreeSpace(string path)
        {
            DriveInfo best = null;
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                string root = drive.RootDirectory.FullName;
                if (path.StartsWith(root) && (best == null || root.Length > best.RootDirectory.FullName.Length))
                    best = drive;
            }
            if (best == null)
                best = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path)));
            return best.AvailableFreeSpace;
        }

        public static string GetFileTitle(string file)
        {
            return Path.GetFileNameWithoutExtension(file);
        }

        public static string GetFileName(string file)
        {
            return Path.GetFileName(file);
        }

        public static string GetFileNameWithoutExtension(string file)
        {
            return Path.GetFileNameWithoutExtension(file);
        }

        /// <summary>
        /// The extension with its dot, e.g. ".mp4".
        /// </summary>
        public static string GetExtension(string file)
        {
            return Path.GetExtension(file);
        }

        public static string GetParentDirectory(string file)
        {
            return Path.GetDirectoryName(file);
        }

        /// <summary>
        /// The files directly in the folder.
        /// </summary>
        public static string[] GetAllFiles(string directory)
        {
            return Directory.GetFiles(directory);
        }

        /// <summary>
        /// The two columns the library shows beside a file: its size and its last change.
        /// </summary>
        public static string[] GetParentDirectoryLookslike(string file)
        {
            FileInfo info = new FileInfo(file);
            string size = (info.Length / 1048576.0).ToString("0.0") + " MB";
            return new string[] { size, info.LastWriteTime.ToString("yyyy-MM-dd HH:mm") };
        }
    }
}
