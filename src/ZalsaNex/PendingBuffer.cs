/*
 * Reassembles one framed message from byte chunks that arrive in pieces. SaveBuffer or
 * SavePooledBuffer starts a message from the first chunk, together with its length if that is
 * known. AppendBuffer adds later chunks and returns how many bytes it consumed, so the caller can
 * pass the rest on. HasFullMessage and GetMessage then yield a copy of exactly the message bytes.
 * When the length is not given, bytes collect in a max-size array until the header supplies it.
 * Any validation or copy failure clears all state, after which appends consume nothing.
 */
using System;

namespace ZalsaNex
{
    public class PendingBuffer : BaseMessage<PendingBuffer>
    {
        /// <summary>
        /// Sized exactly to the message when its length is known, otherwise to _maxBufferSize.
        /// </summary>
        byte[] _buffer;
        /// <summary>
        /// The expected total message length, or 0 while the length is still unknown.
        /// </summary>
        int _msgSize;
        /// <summary>
        /// Count of bytes stored so far, which is also where the next append lands; in the
        /// unknown-length path it may exceed _msgSize.
        /// </summary>
        int _nextOffsetToWrite;
        bool _hasData;
        int _maxBufferSize;

        /// <summary>
        /// maxBufferSize caps any known message length and also sizes the array used before the
        /// length is known.
        /// </summary>
        public PendingBuffer(int maxBufferSize)
        {
            _maxBufferSize = maxBufferSize;
            ClearData();
        }

        public int GetMaxBufferSize()
        {
            return _maxBufferSize;
        }

        public void ClearData()
        {
            _buffer = null;
            _msgSize = 0;
            _nextOffsetToWrite = 0;
            _hasData = false;
        }

        public bool HasData()
        {
            return (_hasData);
        }

        public int GetMessageSize()
        {
            return (_msgSize);
        }

        public override byte[] GetTransportByteStream()
        {
            // This type only collects incoming bytes, so sending it directly is refused.
            throw new InvalidOperationException("Invalid call to GetTransportByteStream()");
        }

        public bool HasFullMessage()
        {
            bool retVal = false;
            // Without data or a known length, no message can be complete. Once the length is
            // known, completeness means at least that many bytes have been written.
            if ((_hasData == false)
                    || (_msgSize == 0))
            {
                retVal = false;
            }

            else if (_nextOffsetToWrite >= _msgSize)
            {
                retVal = true;
            }

            return (retVal);
        }

        public void SaveBuffer(byte[] buf, int offset, int messageLen)
        {
            try
            {
                _hasData = true;
                _msgSize = messageLen;
                _buffer = null;
                if (_msgSize > 0)
                {
                    // The 16-bit value at the start of the supplied data must pass
                    // IsCheckPatternValid; a rejection throws into the catch, which clears all
                    // state.
                    if (IsCheckPatternValid(GetInt16FromByteArr(buf,offset)) == false)
                    {
                        throw new IndexOutOfRangeException("Invalid Check Pattern");
                    }
                    // A known length above the cap is rejected before any allocation; for example,
                    // a 70000-byte length with a 65536-byte cap clears the buffer.
                    if (_msgSize > _maxBufferSize)
                    {
                        throw new IndexOutOfRangeException("Invalid Message Size");
                    }
                    _buffer = new byte[_msgSize];
                }
                else
                {
                    // With length 0, the size is learned later from the header, so the
                    // full-capacity array is used.
                    _buffer = new byte[_maxBufferSize];
                }

                // Stores whatever part of the message is already present, bounded by the array.
                // For example, messageLen 100, buf.Length 60 and offset 10 give min(50, 100) = 50
                // bytes stored, with the next write at 50. The method returns nothing, so it does
                // not report how many bytes it took.
                int dataAvail = Math.Min(buf.Length - offset, _buffer.Length);
                Buffer.BlockCopy(buf, offset, _buffer, 0, dataAvail);
                _nextOffsetToWrite = dataAvail;
            }
            catch
            {
                // A null array, a bad offset or a failed check lands here and resets everything,
                // so HasData turns false.
                ClearData();
            }
            
        }

        public void SavePooledBuffer(byte[] buf, int bufferOffset, int bufferSize, int msgOffset, int messageLen)
        {
            try
            {
                _hasData = true;
                _msgSize = messageLen;
                _buffer = null;
                if (_msgSize > 0)
                {
                    // The message begins msgOffset bytes into a slice that itself begins at
                    // bufferOffset in the shared array.
                    if (IsCheckPatternValid(GetInt16FromByteArr(buf,bufferOffset+msgOffset)) == false)
                    {
                        throw new IndexOutOfRangeException("Invalid Check Pattern");
                    }
                    if (_msgSize > _maxBufferSize)
                    {
                        throw new IndexOutOfRangeException("Invalid Message Size");
                    }
                    _buffer = new byte[_msgSize];
                }
                else
                {
                    _buffer = new byte[_maxBufferSize];
                }

                // Only bufferSize bytes of the array belong to this slice. For example,
                // bufferOffset 1000, bufferSize 512 and msgOffset 12 read from index 1012 and copy
                // at most 500 bytes.
                int dataAvail = Math.Min(bufferSize - msgOffset, _buffer.Length);
                Buffer.BlockCopy(buf, bufferOffset+msgOffset, _buffer, 0, dataAvail);
                _nextOffsetToWrite = dataAvail;
            }
            catch
            {
                ClearData();
            }
        }


        public int AppendBuffer(byte[] buf)
        {
            int sizeCopied = 0;
            
            // Appending before a successful Save call, or after a failure cleared the state,
            // consumes nothing.
            if (_hasData == false)
            {
                return(sizeCopied);
            }

            try
            {
                if ((buf != null)
                    && (buf.Length > 0))
                {
                    //if we know the size
                    if ((_msgSize > 0))
                    {
                        // With a known length, only what the message still lacks is accepted. For
                        // example, with _msgSize 100 and 50 bytes stored, an 80-byte chunk copies
                        // 50 and returns 50, leaving 30 bytes for the caller's next message.
                        int remainingSpace = _msgSize - _nextOffsetToWrite;
                        int dataToCopy = Math.Min(remainingSpace, buf.Length);
                        Buffer.BlockCopy(buf, 0, _buffer, _nextOffsetToWrite, dataToCopy);
                        _nextOffsetToWrite += dataToCopy;
                        sizeCopied = dataToCopy;
                    }

                    //perhaps there is enough data in the buffer to determine the size...
                    else
                    {
                        // With an unknown length, bytes fill toward the array's capacity, and then
                        // the code tests whether the header is now complete.
                        int remainingSpace = _buffer.Length - _nextOffsetToWrite;
                        int dataToCopy = Math.Min(remainingSpace, buf.Length);
                        Buffer.BlockCopy(buf, 0, _buffer, _nextOffsetToWrite, dataToCopy);
                        int prevOffsetToWrite = _nextOffsetToWrite;
                        _nextOffsetToWrite += dataToCopy;

                        // The pattern is tested on every append in this path, reading at
                        // MSG_CHECK_PATTERN_OFFSET in the assembled buffer rather than in the
                        // incoming chunk.
                        if (IsCheckPatternValid(GetInt16FromByteArr(_buffer,MSG_CHECK_PATTERN_OFFSET)) == false)
                        {
                            throw new IndexOutOfRangeException("Invalid Check Pattern");
                        }
                        // The size stays 0 until enough header bytes are stored, which keeps the
                        // next append in this path. Once the size is known, only bytes up to the
                        // message end count as consumed. For example, with 4 bytes stored, a
                        // 60-byte chunk copied and a length read as 30, the result is min(60, 26)
                        // = 26; the other 34 bytes sit past the message in the array and are
                        // reported unconsumed.
                        _msgSize = DetermineMessageSize();
                        //determine how much was copied over
                        sizeCopied = (_msgSize > 0) ? Math.Min(dataToCopy, _msgSize - prevOffsetToWrite) : dataToCopy;
                    }
                }
            }
            catch
            {
                sizeCopied = 0;
                ClearData();
            }


            return (sizeCopied);
        }

        /// <summary>
        /// Works like the single-array overload but reads length bytes starting at offset; a range
        /// that runs past the end of buf makes BlockCopy throw, which clears the state.
        /// </summary>
        public int AppendBuffer(byte[] buf, int offset, int length)
        {
            int sizeCopied = 0;

            if (_hasData == false)
            {
                return (sizeCopied);
            }

            try
            {
                if ((buf != null)
                    && (length > 0))
                {
                    //if we know the size
                    if ((_msgSize > 0))
                    {
                        int remainingSpace = _msgSize - _nextOffsetToWrite;
                        int dataToCopy = Math.Min(remainingSpace, length);
                        Buffer.BlockCopy(buf, offset, _buffer, _nextOffsetToWrite, dataToCopy);
                        _nextOffsetToWrite += dataToCopy;
                        sizeCopied = dataToCopy;
                    }

                    //perhaps there is enough data in the buffer to determine the size...
                    else
                    {
                        int remainingSpace = _buffer.Length - _nextOffsetToWrite;
                        int dataToCopy = Math.Min(remainingSpace, length);
                        Buffer.BlockCopy(buf, offset, _buffer, _nextOffsetToWrite, dataToCopy);
                        int prevOffsetToWrite = _nextOffsetToWrite;
                        _nextOffsetToWrite += dataToCopy;

                        if (IsCheckPatternValid(GetInt16FromByteArr(_buffer,MSG_CHECK_PATTERN_OFFSET)) == false)
                        {
                            throw new IndexOutOfRangeException("Invalid Check Pattern");
                        }
                        _msgSize = DetermineMessageSize();
                        //determine how much was copied over
                        sizeCopied = (_msgSize > 0) ? Math.Min(dataToCopy, _msgSize - prevOffsetToWrite) : dataToCopy;
                    }
                }
            }
            catch
            {
                sizeCopied = 0;
                ClearData();
            }


            return (sizeCopied);
        }

        public byte[] GetMessage()
        {
            byte[] outBuf = null;
            //extract the message
            try
            {
                // Returns a copy of only the first _msgSize bytes, so extra bytes stored in the
                // unknown-length path are left out. State is not reset here; a new Save call
                // replaces it.
                if (HasFullMessage())
                {
                    int bytesToExtract = GetMessageSize();
                    if (bytesToExtract > 0)
                    {
                        outBuf = new byte[bytesToExtract];
                        System.Buffer.BlockCopy(_buffer, 0, outBuf, 0, bytesToExtract);
                    }
                }
            }
            catch
            {
                //we have a corrupted message...
                outBuf = null;
            }

            //end of extracting a message
            return (outBuf);
        }

        /// <summary>
        /// Returns the live internal array, not a copy, so writes through it change the assembled
        /// message.
        /// </summary>
        public byte[] TestBuffer
        {
            get
            {
                return (_buffer);
            }
        }

        /// <summary>
        /// Once at least MESSAGE_HEADER_DATA_BYTES are stored, reads the 32-bit length at
        /// MSG_LENGTH_OFFSET in the platform's byte order. It returns 0 before that point, or if
        /// the read throws.
        /// </summary>
        private int DetermineMessageSize()
        {
            int msgSize = 0;
            try
            {
                if ((_buffer != null)
                    && (_nextOffsetToWrite >= MESSAGE_HEADER_DATA_BYTES))
                {
                    msgSize = BitConverter.ToInt32(_buffer, MSG_LENGTH_OFFSET);
                }
            }
            catch
            {
                msgSize = 0;
            }

            return (msgSize);
        }


    }
}
