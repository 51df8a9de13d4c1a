/*
 * Carries a block of file content with its file name and a total length, packed as raw bytes
 * instead of XML. The packed body holds, in order: _FullMsgLength as 8 bytes at offset 0, the name
 * length as 4 bytes at 8, the UTF-8 name from 12, then _BinaryMsg. GetByteArrayEncapsulation
 * builds this body and passes it to ByteArrayEncapsulation. InitfromByteArrayEncapsulationInternal
 * reads the same offsets from the array it is given. A failure returns null on the sending side
 * and sets Fail on the receiving side, instead of throwing.
 */
using System;
using System.Text;

namespace ZalsaNex
{
    [Serializable]
    public class TransferFileReq : BaseMessage<TransferFileReq>
    {
        /// <summary>
        /// The content bytes. They default to an empty array, so the packer can run before Init.
        /// </summary>
        public byte[] _BinaryMsg;
        public string _FileName;
        /// <summary>
        /// Written to and read from the first 8 bytes. The code never compares it with
        /// _BinaryMsg.Length.
        /// </summary>
        public long _FullMsgLength;

        public TransferFileReq()
        {
            CommandId = DraneRenRemoteCmd.TransferFileReqCmd;
            SourceEndpoint = ApplicationEndpoint.Unknown;
            DestinationEndpoint = ApplicationEndpoint.Unknown;
            _BinaryMsg = new byte[0];
            _FileName = "temp.Unknown";
            _FullMsgLength = 0;
        }

        //used as part of the serialization
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint, byte[] binmsg, string filename, long fullMsgLength)
        {
            SourceEndpoint = sourceEndpoint;
            DestinationEndpoint = destinationEndpoint;
            _BinaryMsg = binmsg;
            // A null or empty name keeps the current one, so a new instance falls back to
            // temp.Unknown.
            if (!string.IsNullOrEmpty(filename))
            {
                _FileName = filename;
            }
            _FullMsgLength = fullMsgLength;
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

        public override byte[] GetByteArrayEncapsulation()
        {
            byte[] retval = null;
            try
            {
                byte[] bFileName = Encoding.UTF8.GetBytes(_FileName);
                // Example: a 5-byte name and 100 content bytes give 100 + 12 + 5 = 117 bytes, with
                // the name at 12 and the content starting at 17.
                byte[] bArray = new byte[_BinaryMsg.Length + 12 + bFileName.Length];
                InsertInt64InByteArr(bArray, _FullMsgLength, 0);
                InsertIntInByteArr(bArray, bFileName.Length, 8);
                Buffer.BlockCopy(bFileName, 0, bArray, 12, bFileName.Length);
                Buffer.BlockCopy(_BinaryMsg, 0, bArray, 12 + bFileName.Length, _BinaryMsg.Length);
                retval = ByteArrayEncapsulation(bArray);
            }
            catch
            {
                retval = null;
            }
            return retval;
        }

        protected override void InitfromByteArrayEncapsulationInternal(byte[] bArray, DraneRenRemoteCmd cmd)
        {
            try
            {
                CommandId = cmd;
                if (CommandId == DraneRenRemoteCmd.TransferFileReqCmd)
                {
                    // first 8 bytes are the message length
                    _FullMsgLength = GetInt64FromByteArr(bArray, 0);
                    // second 4 bytes are the filename length
                    int fileNameLength = GetIntFromByteArr(bArray, 8);
                    // The name length comes from the received data. A length too large for the
                    // array makes BlockCopy throw, and the catch turns that into Fail.
                    byte[] bFilename = new byte[fileNameLength];
                    Buffer.BlockCopy(bArray, 12, bFilename, 0, fileNameLength);
                    _FileName = Encoding.UTF8.GetString(bFilename);
                    //the rest bytes are the content
                    _BinaryMsg = new byte[bArray.Length - 12 - fileNameLength];
                    // For the 117-byte example, 117 - 12 - 5 = 100 content bytes are copied from
                    // offset 17. A negative size throws and ends in Fail.
                    Buffer.BlockCopy(bArray, 12 + fileNameLength, _BinaryMsg, 0, _BinaryMsg.Length);
                }
                else
                {
                    // Resolves to the inherited three-argument Init, not the five-argument one
                    // declared above.
                    Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
                }
            }
            catch
            {
                Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Fail);
            }
        }
    }
}
