/*
 * Writes a file that arrives in chunks to disk and tracks whether the announced size has been
 * reached. InitFile opens the target and writes the first chunk, choosing a " - Copy" name when
 * the path already exists. AppendBuffer writes further chunks. HasFullFile compares the bytes
 * written with the announced size. ClearData closes the writer; every failure calls it, after
 * which appends are ignored.
 */
using System;
using System.IO;

namespace ZalsaNex
{
    public class PendingFile : BaseMessage<PendingFile>
    {
        /// <summary>
        /// Stays open from InitFile until ClearData closes it; reaching the last byte does not
        /// close it, so ClearData is what finishes the file.
        /// </summary>
        BinaryWriter writer;
        string _file;
        long _fileSize;
        long _bytesWritten;
        bool _hasData;
        
        /// <summary>
        /// Caller-supplied identifier; it is -1 whenever ClearData has run and no later InitFile
        /// has set it.
        /// </summary>
        public int ID
        {
            get;
            set;
        }

   

        public PendingFile()
        {
            ClearData();
        }

        public void ClearData()
        {
            if (writer != null)
            {
                writer.Close();
            }
            _file = "";
            _fileSize = 0;
            _bytesWritten = 0;
            _hasData = false;
            ID = -1;
        }

        public bool HasData()
        {
            return (_hasData);
        }

        public long GetFileSize()
        {
            return (_fileSize);
        }

        public string GetFilePath()
        {
            return (_file);
        }

        public override byte[] GetTransportByteStream()
        {
            throw new InvalidOperationException("Invalid call to GetTransportByteStream()");
        }

        public bool HasFullFile()
        {
            // Uses exact equality: a file announced as 0 bytes is complete after an empty first
            // chunk, and writing past the announced size never counts as complete.
            if ((_hasData) && (_bytesWritten == _fileSize))
                return (true);
            return (false);
        }

        public void InitFile(string filepath, byte[] chunk, long fileLen, int id)
        {
            try
            {
                if (fileLen >= 0)
                {
                    // Closes any earlier file first; because ClearData sets ID to -1, the id is
                    // assigned after it.
                    ClearData();
                    ID = id;
                    _fileSize = fileLen;
                    // rename if file exists
                    if (File.Exists(filepath))
                    {
                        string file_wo_ext = System.IO.Path.GetFileNameWithoutExtension(filepath);
                        string todays_dir = System.IO.Path.GetDirectoryName(filepath);
                        string ext_only = System.IO.Path.GetExtension(filepath);
                        string extra = " - Copy";
                        if (!File.Exists(todays_dir + @"\" + file_wo_ext + extra + ext_only))
                        {
                            filepath = todays_dir + @"\" + file_wo_ext + extra + ext_only;
                        }
                        else
                        {
                            int nextCopy = 1;
                            while (File.Exists(todays_dir + @"\" + file_wo_ext + extra + " (" + nextCopy + ")" + ext_only))
                            {
                                nextCopy++;
                            }

                            filepath = todays_dir + @"\" + file_wo_ext + extra + " (" + nextCopy + ")" + ext_only;
                        }

                    }
        
                    _file = filepath;
                    // File.Create creates the chosen path, or truncates an existing file at it;
                    // then the first chunk is written and counted.
                    FileStream fs = System.IO.File.Create(filepath);
                    writer = new BinaryWriter(fs);
                    writer.Write(chunk);
                    _hasData = true;
                    _bytesWritten = chunk.Length;
                }
                else
                {
                    // A negative size goes through the catch, which clears all state.
                    throw new IndexOutOfRangeException("Invalid File Size");
                }
            }
            catch
            {
                ClearData();
            }
        }
        public void AppendBuffer(byte[] buf)
        {
            if (_hasData == false)
            {
                return;
            }

            try
            {
                if ((buf != null)
                    && (buf.Length > 0))
                {
                    // The announced size is not checked here, so every byte is written and
                    // counted.
                    writer.Write(buf);
                    _bytesWritten += buf.Length;
                }

            }
            catch
            {
                // On a write failure the writer is closed and state cleared; the partly written
                // file stays on disk.
                ClearData();
            }
        }
    }
}
