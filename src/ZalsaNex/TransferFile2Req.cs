using System;
using System.Text;

namespace ZalsaNex
{
    /// <summary>
    /// Sends one file chunk as raw bytes. After the header the layout is, by offset: 0 file length
    /// (8), 8 chunk index (8), 16 Guid text length (4), 20 name length (4), 24 path length (4),
    /// then from 28 the Guid text, name, path and chunk bytes. The chunk has no length field and
    /// runs to the end of the message.
    /// </summary>
    [Serializable]
    public class TransferFile2Req : BaseMessage<TransferFile2Req>
    {
        public string _fileName;
        public string _relativePath;
        public byte[] _chunk;
        public long _chunkFileIndex;
        public Guid _id;
        public long _fileLength;

        /// <summary>
        /// Only the sending side uses these, to select the slice of _chunk that goes out. The
        /// receiving side fills _chunk whole and never sets them.
        /// </summary>
        private int _chunkOffset;
        private int _chunkLength;

        public TransferFile2Req()
        {
            CommandId = DraneRenRemoteCmd.TransferFile2ReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _chunk = new byte[0];
            _chunkFileIndex = 0;
            _id = new Guid();
            _fileLength = 0;
            _fileName = "";
            _relativePath = "";
        }

        //used as part of the serialization
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, string fileName, string relativePath, byte[] chunk, int chunkLength, int chunkOffset, long chunkFileIndex, Guid id, long fileLength)
        {
            // _chunk holds the caller's array reference, not a copy, so that buffer must keep the
            // same bytes until GetByteArrayEncapsulation runs. chunkOffset plus chunkLength must
            // fit inside chunk.
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _fileName = fileName;
            _relativePath = relativePath;
            _chunk = chunk;
            _chunkLength = chunkLength;
            _chunkOffset = chunkOffset;
            _chunkFileIndex = chunkFileIndex;
            _id = id;
            _fileLength = fileLength;
            StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        /// <summary>
        ///     Returns the serialized byte stream for the outgoing message
        /// </summary>
        /// <returns></returns>
        public override byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }
        // Builds the chunk message as a plain byte array to avoid the overhead
        // of binary serialization
        public override byte[] GetByteArrayEncapsulation()
        {
            byte[] retval = null;
            // Any failure yields null instead of an exception, for example a null name or path, or
            // a slice past the end of _chunk.
            try
            {
                // Getting UTF8 encoded Guid
                byte[] bGuid = Encoding.UTF8.GetBytes(_id.ToString());
                // Getting UTF8 encoded Chunk Filename
                byte[] bFileName = Encoding.UTF8.GetBytes(_fileName);
                //Getting UTF8 encoded relative path for the file
                byte[] bPath = Encoding.UTF8.GetBytes(_relativePath);
                // we have 28 bytes more from filelength. chunkfileindex, length of bGuid length of bFileName length of bPath
                int includeSignalMessageLength = 28 + bGuid.Length + bFileName.Length + bPath.Length;
                // Example: a 36-byte Guid string, name "a.txt" (5) and path "docs" (4) give 28 +
                // 36 + 5 + 4 = 73. With a 1000-byte chunk the header is given 1073. The Guid text
                // then starts at 28, the name at 64, the path at 69 and the chunk at 73, all
                // counted from the end of the header.
                byte[] header = GenerateMessageHeader(includeSignalMessageLength + _chunkLength);
                // The total is the header plus the same payload length passed to the header, so
                // both must come from the same values.
                retval = new byte[header.Length + includeSignalMessageLength + _chunkLength];
                // message starts from length of generated header
                int messageOffset = header.Length;
                // FileLength Starts at 0 from the message packet
                int fileLenthOffset = messageOffset;
                // ChunkIndex starts at 8 from the message packet
                int chunkIndexOffset = messageOffset + 8;
                // Guid length starts at 16 from the message packet
                int bGuidLengthOffset = messageOffset + 16;
                // Filename length starts at 20 from the message packet
                int fileNameLengthOffset = messageOffset + 20;
                // Path length starts at 24 from the message packet
                int pathLengthOffset = messageOffset + 24;
                // GuidMsgStarts at 28 from the message packet
                int guidMsgOffset = messageOffset + 28;
                // Filename starts after Guid message ends
                int fileNameMsgOffset = guidMsgOffset + bGuid.Length;
                // Filepath starts after Filename message ends
	            int pathOffset = fileNameMsgOffset + bFileName.Length;
                // Copy the header at the start
                Buffer.BlockCopy(header, 0, retval, 0, header.Length);
                // Insert the long file length data into message Byte Array
                InsertInt64InByteArr(retval, _fileLength, fileLenthOffset);
                // Insert the long chunkfile Index data into message Byte Array
                InsertInt64InByteArr(retval, _chunkFileIndex, chunkIndexOffset);
                // Insert the int Guid Length into message
                InsertIntInByteArr(retval, bGuid.Length, bGuidLengthOffset);
                // Insert the int Filename Length into message
                InsertIntInByteArr(retval, bFileName.Length, fileNameLengthOffset);
                // Insert the int Filepath Length into message
                InsertIntInByteArr(retval, bPath.Length, pathLengthOffset);
                // Copy the Guid message at the proper offset
                Buffer.BlockCopy(bGuid, 0, retval, guidMsgOffset, bGuid.Length);
                // Copy the Filename message at the proper offset
                Buffer.BlockCopy(bFileName, 0, retval, fileNameMsgOffset, bFileName.Length);
                // Copy the Filepath message at the proper offset
                Buffer.BlockCopy(bPath, 0, retval, pathOffset, bPath.Length);
                // Copy the file chunk at the proper offset
                Buffer.BlockCopy(_chunk, _chunkOffset, retval, header.Length + includeSignalMessageLength, _chunkLength);
            }
            catch
            {
                retval = null;
            }
            return retval;
        }
        // This method extracts the message data from a byte array
        // without XML parsing
        protected override void InitfromByteArrayEncapsulationInternal(byte[] bArray, DraneRenRemoteCmd cmd)
        {
            // Offsets here are counted from the start of bArray and equal the writer's offsets
            // minus header.Length.
            try
            {
                // Command is already parsed from the byte array by the base class
                CommandId = cmd;
                // Check to see if this is the command this class will handle
                if (CommandId == DraneRenRemoteCmd.TransferFile2ReqCmd)
                {
                    // the first 8 bytes are the file length message
                    _fileLength =  GetInt64FromByteArr(bArray, 0);
                    // the next 8 bytes are the chunk file index message
                    _chunkFileIndex = GetInt64FromByteArr(bArray, 8);
                    // the GuidLength is the next 4 (32 bit) Int
                    int bGuidLength = GetIntFromByteArr(bArray, 16);
                    // the Filename length is the next 4 (32 bit) Int
                    int bFileNameLength = GetIntFromByteArr(bArray, 20);
                    //Get the file path length
                    int bPathLength = GetIntFromByteArr(bArray, 24);
                    // offset for the Guid Message, after the two longs and the three string lengths
                    int bGuidOffset = 28;
                    // offset for the FileName Message which is 28 + length of Guid message
                    int bFileNameOffset = bGuidOffset + bGuidLength;
                    // Relative Path starts after FileName Message
                    int bPathOffset = bFileNameOffset + bFileNameLength;
                    // Get the UTF8 encoded Guid byte array
                    byte[] bGuid = new byte[bGuidLength];
                    // A negative or too large length read from the message makes the allocation or
                    // copy throw, which ends in the catch below.
                    Buffer.BlockCopy(bArray, bGuidOffset, bGuid, 0, bGuidLength);
                    // Parsing throws on text that is not a valid Guid, which also ends in the
                    // catch.
                    _id = new Guid(Encoding.UTF8.GetString(bGuid));
                    // Get the UTF8 encoded Filename byte array
                    byte[] bFileName = new byte[bFileNameLength];
                    Buffer.BlockCopy(bArray, bFileNameOffset, bFileName, 0, bFileNameLength);
                    _fileName = Encoding.UTF8.GetString(bFileName);
                    // Get the UTF8 encoded relative path byte array
                    byte[] bPath = new byte[bPathLength];
                    Buffer.BlockCopy(bArray, bPathOffset, bPath, 0, bPathLength);
                    _relativePath = Encoding.UTF8.GetString(bPath);
                    // calculation of the starting index for the chunk
                    //28 for 2 longs and 3 ints
                    int chunkStartIndex = 28 + bGuidLength + bFileNameLength + bPathLength;
                    // Set the size of the remaining chunk
                    _chunk = new byte[bArray.Length - chunkStartIndex];
                    // Extract the remaining chunk into the local chunkbyte array
                    Buffer.BlockCopy(bArray, chunkStartIndex, _chunk, 0, _chunk.Length);
                }
                else
                {
                    // Resolves to the base Init taking a result. The file fields keep their prior
                    // values.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                // Fields parsed before a failure are not reset here; only the endpoints and status
                // are.
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
