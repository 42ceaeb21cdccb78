using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Zalnetra.Core;
using Zalnetra.Win32;

namespace Zalnetra.Win32.Shell
{
    public class ShellFileOperation
    {
		#region FileOperationFlags enum

		[Flags()]
		public enum FileOperationFlags : int
		{
			MultiDestFiles = 0x0001,
			ConfirmMouse = 0x0002,
			/// <summary>
			/// Do not show a dialog during the process
			/// </summary>
			Silent = 0x0004,
			RenameOnCollision = 0x0008,
			/// <summary>
			/// Do not ask the user to confirm selection
			/// </summary>
			NoConfirmation = 0x0010,
			WantMappingHandle = 0x0020,
			/// <summary>
			/// Delete the file to the recycle bin.  (Required flag to send a file to the bin
			/// </summary>
			AllowUndo = 0x0040,
			FilesOnly = 0x0080,
			/// <summary>
			/// Do not show the names of the files or folders that are being recycled.
			/// </summary>
			SimpleProgress = 0x0100,
			NoConfirmMkdir = 0x0200,
			/// <summary>
			/// Surpress errors, if any occur during the process.
			/// </summary>
			NoErrorUi = 0x0400,
			NoCopySecurityAttribs = 0x0800,
			NoRecursion = 0x1000,
			NoConnectedElements = 0x2000,
			/// <summary>
			/// Warn if files are too big to fit in the recycle bin and will need
			/// to be deleted completely.
			/// </summary>
			WantNukeWarning = 0x4000,
			NoRecurseReparse = 0x8000
		}

		#endregion

		#region FileOperationType enum

		public enum FileOperationType
		{
			/// <summary>
			/// A move operation.
			/// </summary>
			Move = 0x0001,
			/// <summary>
			/// A copy operation.
			/// </summary>
			Copy = 0x0002,
			/// <summary>
			/// A delete operatrion.
			/// </summary>
			Delete = 0x0003,
			/// <summary>
			/// A rename operation.
			/// </summary>
			Rename = 0x0004
		}

		#endregion

		#region ShellChangeEvent enum

		[Flags()]
		public enum ShellChangeEvent : uint
		{
			/// <summary>
			/// All events have occurred.
			/// </summary>
			AllEvents = 0x7FFFFFFF,
			AssocChanged = 0x08000000,
			/// <summary>
			/// A folder was renamed.
			/// </summary>
			RenameFolder = 0x00020000,
			/// <summary>
			/// A file was created in a directory.
			/// </summary>
			Create = 0x00000002,
			/// <summary>
			/// A file was renamed.
			/// </summary>
			RenameItem = 0x00000001,
			/// <summary>
			/// A folder was deleted.
			/// </summary>
			RemoveDirectory = 0x00000010,
			/// <summary>
			/// A folder was created.
			/// </summary>
			MakeDirectory = 0x00000008,
			/// <summary>
			/// A file was deleted.
			/// </summary>
			DeleteItem = 0x00000004,
			/// <summary>
			/// A file was updated.
			/// </summary>
			UpdateItem = 0x00002000,
			/// <summary>
			/// A file or folder was updated and so its information is now incorrect.
			/// </summary>
			UpdateDirectory = 0x00001000,
			Attributes = 0x00000800,
			MediaInserted = 0x00000020,
			MediaRemoved = 0x00000040,
			DriveRemoved = 0x00000080,
			DriveAdded = 0x00000100,
			NetShare = 0x00000200,
			NetUnshare = 0x00000400,
			ServerDisconnect = 0x00004000,
			UpdateImage = 0x00008000,
			DriveAddedGui = 0x00010000,
			FreeSpace = 0x00040000,
			ExtendedEvent = 0x04000000,
			MiscEvents = 0x0002381F,
			GroupedEvents = 0x0C0581E0,
			Interrupt = 0x80000000
		}

		#endregion
		
		#region ShellChangeFlags enum

		/// <summary>
		/// Flags to be used when calling SHChangeNotify.
		/// </summary>
		public enum ShellChangeFlags
		{
			/// <summary>
			/// dwItem1 and dwItem2 are the addresses of ITEMIDList structures that represent the item(s) affected by the change.
			/// Each ITEMIDList must be relative to the desktop folder.
			/// </summary>
			IdList = 0x0000,
			PathAnsi = 0x0001,
			/// <summary>
			/// dwItem1 is the address of a string that contains the path of the file or folder on which the event occurred. 
			/// </summary>
			PathUnicode = 0x0005,
			PrinterAnsi = 0x0002,
			/// <summary>
			/// dwItem1 is the address of a string that contains the friendly name of the printer on which the event occurred. 
			/// </summary>
			PrinterUnicode = 0x0006,
			Dword = 0x0003,
			TypeMask = 0x00FF,
			/// <summary>
			/// SHCNE_NETSHARE, SHCNE_NETUNSHARE, SHCNE_ATTRIBUTES, or SHCNE_ASSOCCHANGED only
			///Do not perform SHCNE_UPDATEDIR when the event occurs on a folder in the file
			/// system. Attribute changes and resource connections in the file system do not
			/// trigger the change event, so the event is not sent unless the event was generated
			/// directly by Shell applications. If you did not use SHCNF_FLUSH in the above
			/// case, the notifications could have been lost.
			/// </summary>
			Flush = 0x1000,
			/// <summary>
			/// SHCNE_NETSHARE, SHCNE_NETUNSHARE, SHCNE_ATTRIBUTES, or SHCNE_ASSOCCHANGED only
			/// This flag is identical to SHCNF_FLUSH, except that it does not block until
			/// completion. Instead, the SHCNF_FLUSHNOWAIT flag is posted back to your
			/// thread's message queue and processed when your thread starts idling.
			/// Idling is defined as having an empty message queue, not instantaneous idling.
			/// </summary>
			FlushNoWait = 0x2000
		}

		#endregion

        public FileOperationType Operation;
        public IntPtr OwnerHandle;
        public FileOperationFlags Flags;
        public string ProgressTitle;
        public string[] SourcePaths;
        public string[] DestinationPaths;

        public ShellFileOperation()
        {
            this.Operation = ShellFileOperation.FileOperationType.Copy;
            this.OwnerHandle = IntPtr.Zero;
            // Default flags send deletes to the recycle bin, skip linked files and warn when a
            // file is too large for the bin and would be removed for good.
            this.Flags = ShellFileOperation.FileOperationFlags.MultiDestFiles | FileOperationFlags.AllowUndo | FileOperationFlags.NoConnectedElements | FileOperationFlags.WantNukeWarning;
            this.ProgressTitle = "";
        }

        /// <summary>
        /// Returns true only when SHFileOperation reports success and the user aborted nothing; a
        /// cancelled operation counts as a failure.
        /// </summary>
        public bool Execute()
        {
            NativeMethods.shellOperation so = new NativeMethods.shellOperation();
            so.hWnd = OwnerHandle;
            so.wfunc = (uint)Operation;

            string tmpSource = generateMultifileString(SourcePaths);
            string tmpDest = generateMultifileString(DestinationPaths);

            // Both buffers come from the unmanaged heap; SHFileOperation reads them as
            // double-null-terminated lists.
            so.pFrom = Marshal.StringToHGlobalUni(tmpSource);
            so.pTo = Marshal.StringToHGlobalUni(tmpDest);

            // The shell structure holds the flags in 16 bits, so values above 0xFFFF would be cut
            // off; every flag defined here fits.
            so.fFlags = (ushort)Flags;
            so.lpszProgressTitle = ProgressTitle;
            so.fAnyOperationsAborted = 0;
            so.hNameMappings = IntPtr.Zero;

            int retval = NativeMethods.SHFileOperation(ref so);
			// Runs whether the operation succeeded or not, so open shell windows refresh even
			// after a partial copy or delete.
			NativeMethods.SHChangeNotify( (uint)ShellChangeEvent.AllEvents,  (uint)ShellChangeFlags.Dword, IntPtr.Zero, IntPtr.Zero);

            if( retval != 0 )
            {
                return false;
            }

            // A nonzero return and a user-aborted operation are handled separately; an abort can
            // still come with a return value of zero.
            if( so.fAnyOperationsAborted != 0 )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the list format the shell expects: each path ends in a null and one more null
        /// ends the list, so {"a","b"} becomes "a\0b\0\0". A null list gives an empty string.
        /// </summary>
        private String generateMultifileString(string [] list)
        {
            string tmp = "";

            if( list == null)
            {
                return "";
            }

            for( int i = 0; i<list.Length; i++)
            {
                tmp = tmp + list[i] + '\0';
            }
			
            // Without this second terminator the shell would keep reading past the last path.
            tmp = tmp + '\0';

            return tmp; 
        }
    }
}
