/*
 * Packs a command id, a payload length, a segment number, a segment count and a raw byte payload
 * into one framed byte array, and unpacks such arrays back into the same public fields. Outgoing
 * frames are built by InitOutgoingMsg into _bMsg. Incoming frames pass through InitIncomingMsg,
 * which checks the base class's pattern and declared length before reading the same offsets.
 * GetTransportByteStream hands the filled instance to the base class for sending.
 */
using System;


namespace ZalsaNex
{
    /* Classes in this file are used for transferring binary data 
     * As binary data doesn't fit nicely into XML it has its own class
     */
    [Serializable]
    public class BinaryMsg : BaseMessage<BinaryMsg>
    {
        public const int BinaryMsg_HeaderLength = 16;
        /// <summary>
        /// The field offsets step by four from 13 to 29, one int each, so the payload begins right
        /// after the total-in-sequence count at byte 29.
        /// </summary>
        public const int BinaryMsg_CommandIdOffset = 13;
        public const int BinaryMsg_DataLenOffset = 17;
        public const int BinaryMsg_SequenceNumOffset = 21;
        public const int BinaryMsg_TotalInSequenceOffset = 25;
        public const int BinaryMsg_StartOfDataOffset = 29;


        public int _dataLength;

        // sequence number and total accounting for segmenting large messages into smaller ones
        public int _sequenceNumber;
        public int _totalInSequence;

        // binary data - ~128Kb fingerprint, for instance
        public byte[] _bMsg;


        public BinaryMsg()
        {
            // Stays InvalidCmd until one of the two Init methods succeeds.
            CommandId = DraneRenRemoteCmd.InvalidCmd;
            _dataLength = 0;
            _sequenceNumber = 0;
            _totalInSequence = 0;
            _bMsg = null;
        }

        ~BinaryMsg()
        {
            _bMsg = null;
        }


        /// <summary>
        /// Returns false and leaves every field as it was when bArr is null; otherwise it returns
        /// true. The frame is the header plus the payload: a 100-byte payload gives a 129-byte
        /// array with data at bytes 29 to 128.
        /// </summary>
        public bool InitOutgoingMsg(DraneRenRemoteCmd commandId, byte[] bArr, int sequenceNumber, int totalInSequence)
        {
            var bret = false;

            if (bArr != null)
            {
                StatusResultId = DraneRenRemoteCmdResult.NoStatus; //Result of the req message
                CommandId = commandId;
                _dataLength = bArr.Length;
                _sequenceNumber = sequenceNumber;
                _totalInSequence = totalInSequence;
                var msgLength = BinaryMsg_StartOfDataOffset + bArr.Length;

                _bMsg = new byte[msgLength];

                // Pattern and total length go at the base class offsets, so the receiving
                // InitIncomingMsg can verify and size the frame before reading anything else.
                InsertInt16InByteArr(_bMsg, MSG_CHECK_PATTERN, MSG_CHECK_PATTERN_OFFSET); //Serial number - pattern
                InsertIntInByteArr(_bMsg, msgLength, MSG_LENGTH_OFFSET); //Serial number - size of entire message (bytes)
                InsertIntInByteArr(_bMsg, (int)CommandId, BinaryMsg_CommandIdOffset);
                InsertIntInByteArr(_bMsg, _dataLength, BinaryMsg_DataLenOffset);
                InsertIntInByteArr(_bMsg, _sequenceNumber, BinaryMsg_SequenceNumOffset);
                InsertIntInByteArr(_bMsg, _totalInSequence, BinaryMsg_TotalInSequenceOffset);
                // An empty payload skips the copy and yields a 29-byte, header-only frame.
                if (bArr.Length > 0)
                {
                    Buffer.BlockCopy(bArr, 0, _bMsg, BinaryMsg_StartOfDataOffset, bArr.Length);
                }

                bret = true;
            }
            return bret;
        }

        /// <summary>
        /// Anything shorter than 29 bytes is rejected before any read, so every header offset up to
        /// the payload lies inside the array.
        /// </summary>
        public bool InitIncomingMsg(Byte[] bArr)
        {
            var bret = false;

            if (bArr != null && bArr.Length >= BinaryMsg_StartOfDataOffset)
            {
                try
                {
                    // A wrong pattern returns false at once, before the declared length is
                    // believed.
                    if (!IsCheckPatternValid(GetInt16FromByteArr(bArr, MSG_CHECK_PATTERN_OFFSET)))
                    {
                        return false;
                    }
                    else
                    {
                        var iMsgLen = GetIntFromByteArr(bArr, MSG_LENGTH_OFFSET);
                        // A buffer shorter than the length it declares is left unread and the
                        // method returns false. A longer one is cut to the declared length: 200
                        // bytes declaring 129 keeps only the first 129.
                        if (bArr.Length >= iMsgLen)
                        {
                            _bMsg = new byte[iMsgLen];
                            Buffer.BlockCopy(bArr, 0, _bMsg, 0, iMsgLen);
                            // The header is read from the private copy, not from bArr, so later
                            // changes to the caller's buffer do not reach these fields.
                            CommandId = (DraneRenRemoteCmd)GetIntFromByteArr(_bMsg, BinaryMsg_CommandIdOffset);
                            _dataLength = GetIntFromByteArr(_bMsg, BinaryMsg_DataLenOffset);
                            _sequenceNumber = GetIntFromByteArr(_bMsg, BinaryMsg_SequenceNumOffset);
                            _totalInSequence = GetIntFromByteArr(_bMsg, BinaryMsg_TotalInSequenceOffset);
                            bret = true;
                        }
                    }
                }
                catch
                {
                } //something bizarre in the bits we were sent
            }
            // Any exception during the decode is swallowed, so the caller sees only false. bret
            // becomes true only after all four header ints were read.
            return bret;
        }

        public override Byte[] GetTransportByteStream()
        {
            return GetByteStream(this);
        }
    }
}
