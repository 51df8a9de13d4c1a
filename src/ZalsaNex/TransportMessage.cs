using System;

namespace ZalsaNex
{
// this the package that we will inspected once received over the wire
// we will deserialize the obj
    [Serializable]
    public class TransportMessage : BaseMessage<TransportMessage>
    {
        // this will contain the binary serialized object
        public byte[] Obj;

        public TransportMessage()
        {
        }

        //we will serialize the request from the user into and byte array and set the byte array to the Obj
        public void Init(DraneRenRemoteCmd commandId, byte[] obj)
        {
            // Obj keeps the caller's array itself, so later changes to that array show through.
            CommandId = commandId;
            Obj = obj;
        }

        // we need to deserialize the message into a proper object though this method
        public override TransportMessage GetObjectInstance(byte[] msg)

        {
            // msg must be the bare serialized payload with no frame header. Full frames go through
            // GetObjectInstanceWithHeader.
            return SerializeMessage<TransportMessage>.ByteArray2Object(msg);

        }

        public TransportMessage GetObjectInstanceWithHeader(byte[] msg)
        {
            // We have to get rid of the HeaderInfo using this messy calculation
            byte[] truncation = new byte[msg.Length - MESSAGE_HEADER_DATA_BYTES];
            // Skips the first MESSAGE_HEADER_DATA_BYTES bytes. A msg shorter than the header gives
            // a negative array size, which throws.
            Buffer.BlockCopy(msg, MESSAGE_HEADER_DATA_BYTES, truncation, 0, truncation.Length); 
            return SerializeMessage<TransportMessage>.ByteArray2Object(truncation);
        }
        public override byte[] GetTransportByteStream()
        {
            //this method is not allowed to be invoked for this class since
            // byte for byte it will not produce a valid xml string.
            throw new Exception("Operation not allowed on TransportMessage");
        }

        // this method returns the properly formated message that can be consumed by the backend socket server
        public short GetMessageCheckPattern()
        {
            // this will return a 31915 short message: We need to honor the standard format that the server expects
            // 16 bit number that has the following bit pattern
            //0111110010101011 (31,915 or 7CAB) that the remote device has to receive.
            return MSG_CHECK_PATTERN;
        }
    }
}
