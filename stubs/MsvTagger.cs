// Stand-in for the MsvTagger library, which reads and writes the title of a PSP "Memory Stick Video"
// MP4 and is not available here. It holds only what the program calls. The title lives in the
// movie's Sony "USMT" uuid box (moov/uuid 55534D54-21D2-4FCE-BB88-695CFAC9C740), in its MTDT list:
// u16 entry count, then entries {u16 size, u32 type, u16 language, u16 encoding, UTF-16BE text
// ending in a 0 character}; type 1 is the title (files made by "ffmpeg -f psp -metadata title=..."
// look like this). A changed title is written into the moov box; when the moov box is not at the end
// of the file, the old one becomes a "free" box and the new one goes at the end, so the media data
// does not move.
using System;
using System.IO;
using System.Text;

namespace MsvTagger
{
    public class MsvTagNotFoundException : Exception
    {
        public MsvTagNotFoundException(string message) : base(message)
        {
        }
    }

    public class MsvTags : IDisposable
    {
        private const int TitleType = 1;
        private static readonly byte[] UsmtType = { 0x55, 0x53, 0x4D, 0x54, 0x21, 0xD2, 0x4F, 0xCE, 0xBB, 0x88, 0x69, 0x5C, 0xFA, 0xC9, 0xC7, 0x40 };

        private FileStream stream;
        private long moovOffset;
        private byte[] moov;

        public MsvTags(string path)
        {
            try
            {
                stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
            }
            catch (UnauthorizedAccessException)
            {
                stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            moovOffset = -1;
            long offset = 0;
            byte[] header = new byte[16];
            while (offset + 8 <= stream.Length)
            {
                stream.Position = offset;
                ReadFully(header, 16 <= stream.Length - offset ? 16 : 8);
                long size = ReadUInt32(header, 0);
                if (size == 1)
                    size = ReadUInt32(header, 8) << 32 | ReadUInt32(header, 12);
                else if (size == 0)
                    size = stream.Length - offset;
                if (size < 8)
                    break;
                if (Encoding.ASCII.GetString(header, 4, 4) == "moov")
                {
                    moovOffset = offset;
                    moov = new byte[size];
                    stream.Position = offset;
                    ReadFully(moov, (int)size);
                    break;
                }
                offset += size;
            }
        }

        public string GetTagTitle()
        {
            int mtdt = FindMtdt();
            int entry = FindEntry(mtdt, TitleType);
            if (entry < 0)
                throw new MsvTagNotFoundException("The video has no MSV title.");
            int size = ReadUInt16(moov, entry);
            string text = Encoding.BigEndianUnicode.GetString(moov, entry + 10, size - 10);
            return text.TrimEnd('\0');
        }

        public void SetTagTitle(string title)
        {
            int mtdt = FindMtdt();
            int entry = FindEntry(mtdt, TitleType);
            byte[] text = Encoding.BigEndianUnicode.GetBytes(title + "\0");
            byte[] newEntry = new byte[10 + text.Length];
            WriteUInt16(newEntry, 0, newEntry.Length);
            WriteUInt32(newEntry, 2, TitleType);
            Array.Copy(text, 0, newEntry, 10, text.Length);

            int oldLength = 0;
            int at;
            if (entry >= 0)
            {
                oldLength = ReadUInt16(moov, entry);
                Array.Copy(moov, entry + 6, newEntry, 6, 4);
                at = entry;
            }
            else
            {
                // No title yet: append one (language 0x15C7, UTF-16 as ffmpeg writes it).
                WriteUInt16(newEntry, 6, 0x15C7);
                WriteUInt16(newEntry, 8, 1);
                at = mtdt + (int)ReadUInt32(moov, mtdt);
                WriteUInt16(moov, mtdt + 8, ReadUInt16(moov, mtdt + 8) + 1);
            }
            int change = newEntry.Length - oldLength;

            byte[] result = new byte[moov.Length + change];
            Array.Copy(moov, 0, result, 0, at);
            Array.Copy(newEntry, 0, result, at, newEntry.Length);
            Array.Copy(moov, at + oldLength, result, at + newEntry.Length, moov.Length - at - oldLength);
            // The boxes that hold the entry grow or shrink with it: MTDT, the USMT uuid box, moov.
            foreach (int box in Parents(mtdt))
                WriteUInt32(result, box, ReadUInt32(result, box) + change);

            if (moovOffset + moov.Length == stream.Length)
            {
                stream.Position = moovOffset;
                stream.Write(result, 0, result.Length);
                stream.SetLength(moovOffset + result.Length);
            }
            else
            {
                stream.Position = moovOffset + 4;
                stream.Write(Encoding.ASCII.GetBytes("free"), 0, 4);
                moovOffset = stream.Length;
                stream.Position = moovOffset;
                stream.Write(result, 0, result.Length);
            }
            stream.Flush();
            moov = result;
        }

        public void Dispose()
        {
            if (stream != null)
            {
                stream.Close();
                stream = null;
            }
        }

        // Returns the offset in moov of the MTDT box inside moov's USMT uuid box.
        private int FindMtdt()
        {
            if (moov == null)
                throw new MsvTagNotFoundException("The file has no movie box.");
            for (int box = 8; box + 8 <= moov.Length; box += (int)ReadUInt32(moov, box))
            {
                if (ReadUInt32(moov, box) < 8)
                    break;
                if (Encoding.ASCII.GetString(moov, box + 4, 4) != "uuid" || !IsUsmt(box + 8))
                    continue;
                int end = box + (int)ReadUInt32(moov, box);
                for (int child = box + 24; child + 8 <= end; child += (int)ReadUInt32(moov, child))
                {
                    if (ReadUInt32(moov, child) < 8)
                        break;
                    if (Encoding.ASCII.GetString(moov, child + 4, 4) == "MTDT")
                        return child;
                }
            }
            throw new MsvTagNotFoundException("The video has no MSV metadata.");
        }

        private int FindEntry(int mtdt, int type)
        {
            int count = ReadUInt16(moov, mtdt + 8);
            int entry = mtdt + 10;
            for (int i = 0; i < count; i++)
            {
                if (ReadUInt32(moov, entry + 2) == type)
                    return entry;
                entry += ReadUInt16(moov, entry);
            }
            return -1;
        }

        // The MTDT box, the uuid box holding it, and moov itself.
        private int[] Parents(int mtdt)
        {
            for (int box = 8; box < mtdt; box += (int)ReadUInt32(moov, box))
            {
                if (box + ReadUInt32(moov, box) > mtdt)
                    return new int[] { mtdt, box, 0 };
            }
            return new int[] { mtdt, 0 };
        }

        private bool IsUsmt(int at)
        {
            for (int i = 0; i < UsmtType.Length; i++)
            {
                if (moov[at + i] != UsmtType[i])
                    return false;
            }
            return true;
        }

        private void ReadFully(byte[] buffer, int count)
        {
            int done = 0;
            while (done < count)
            {
                int read = stream.Read(buffer, done, count - done);
                if (read == 0)
                    throw new EndOfStreamException();
                done += read;
            }
        }

        private static long ReadUInt32(byte[] data, int at)
        {
            return (long)data[at] << 24 | (long)data[at + 1] << 16 | (long)data[at + 2] << 8 | data[at + 3];
        }

        private static int ReadUInt16(byte[] data, int at)
        {
            return data[at] << 8 | data[at + 1];
        }

        private static void WriteUInt32(byte[] data, int at, long value)
        {
            data[at] = (byte)(value >> 24);
            data[at + 1] = (byte)(value >> 16);
            data[at + 2] = (byte)(value >> 8);
            data[at + 3] = (byte)value;
        }

        private static void WriteUInt16(byte[] data, int at, int value)
        {
            data[at] = (byte)(value >> 8);
            data[at + 1] = (byte)value;
        }
    }
}
