/*
 * A message type whose GetTransportByteStream returns null instead of a byte stream.
 */
using System.Runtime.Serialization.Formatters.Binary;

namespace ZalsaNex
{
    public class ValidateMessage: BaseMessage<ValidateMessage>
    {
        public override byte[] GetTransportByteStream()
        {
            return null;
        }
    }
}
