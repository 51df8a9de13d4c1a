/*
 * Exercises the lower framing layers: PendingBuffer joining partial socket reads into whole
 * frames, TransferFile2Req chunks encoded, decoded and written out by PendingFile, and BinaryMsg
 * segments built and parsed back. Each test builds its input in memory, passes it through the real
 * classes and compares the output byte for byte.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using ZalsaNex;

namespace ZalsaNex.Tests
{
    // Stream reassembly, file transfer in chunks, binary data segments.
    public class StreamAndChunkTests
    {
        [Fact]
        public void PendingBufferReassemblesSplitFrame()
        {
            byte[] frame = XmlMessageTests.LoginFrame();
            byte[] next = XmlMessageTests.LoginFrame();
            byte[] read1 = frame.Take(5).ToArray();
            byte[] read2 = frame.Skip(5).Take(20).ToArray();
            // Reads of 5, 20 and then the remaining bytes; the last read also carries the first 7
            // bytes of a second frame, as a socket read may already hold the start of the next
            // message.
            byte[] read3 = frame.Skip(25).Concat(next.Take(7)).ToArray();

            PendingBuffer pb = new PendingBuffer(4096);
            pb.SaveBuffer(read1, 0, 0);
            Assert.False(pb.HasFullMessage());
            // AppendBuffer returns how many bytes it took; all 20 are taken, and after 25 bytes
            // the header is complete, so the message size becomes known.
            Assert.Equal(20, pb.AppendBuffer(read2));
            Assert.Equal(frame.Length, pb.GetMessageSize());
            Assert.False(pb.HasFullMessage());
            // Only frame.Length - 25 bytes are taken from read3; the trailing 7 bytes of the next
            // frame are left for the caller to begin a new buffer with.
            Assert.Equal(frame.Length - 25, pb.AppendBuffer(read3, 0, read3.Length));
            Assert.True(pb.HasFullMessage());
            Assert.Equal(frame, pb.GetMessage());

            // while the header is still incomplete the count is what this read brought
            PendingBuffer early = new PendingBuffer(4096);
            early.SaveBuffer(frame.Take(3).ToArray(), 0, 0);
            // After 3 plus 6 = 9 bytes the header is still incomplete, so all 6 bytes are counted
            // and the size still reads 0.
            Assert.Equal(6, early.AppendBuffer(frame, 3, 6));
            Assert.Equal(0, early.GetMessageSize());

            // a first read with a wrong check pattern and a known size is dropped
            byte[] bad = (byte[])frame.Clone();
            bad[0] ^= 0xFF;
            PendingBuffer refused = new PendingBuffer(4096);
            // bad.Length is given as the known message size, so the buffer can judge this first
            // read at once and drop it for its changed first byte.
            refused.SavePooledBuffer(bad, 0, bad.Length, 0, bad.Length);
            Assert.False(refused.HasData());

            // a first read that holds more than the declared message keeps that message
            byte[] joined = frame.Concat(next.Take(7)).ToArray();
            PendingBuffer whole = new PendingBuffer(4096);
            // The third argument is the message size; the 7 extra bytes are left out and
            // GetMessage returns just the first frame.
            whole.SaveBuffer(joined, 0, frame.Length);
            Assert.Equal(frame, whole.GetMessage());
            PendingBuffer pooled = new PendingBuffer(4096);
            pooled.SavePooledBuffer(joined, 0, joined.Length, 0, frame.Length);
            Assert.Equal(frame, pooled.GetMessage());
        }

        [Fact]
        public void FileSentInTransferFile2ChunksArrivesWhole()
        {
            byte[] content = new byte[1000];
            new Random(5).NextBytes(content);
            string dir = Path.Combine(Path.GetTempPath(), "zalsanex-test-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            Guid id = Guid.NewGuid();
            PendingFile pf = new PendingFile();
            try
            {
                int index = 0;
                // 1000 bytes in 400-byte steps give chunks at offsets 0, 400 and 800, with lengths
                // 400, 400 and 200 and indexes 0, 1 and 2.
                for (int offset = 0; offset < content.Length; offset += 400, index++)
                {
                    int len = Math.Min(400, content.Length - offset);
                    TransferFile2Req req = new TransferFile2Req();
                    req.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, "scan.bin", "sub", content, len, offset, index, id, content.Length);
                    byte[] wire = req.GetByteArrayEncapsulation();

                    TransferFile2Req got = new TransferFile2Req();
                    // Each chunk goes through its wire form and back, so the file is rebuilt only
                    // from decoded fields.
                    got.InitfromByteArrayEncapsulation(wire, got.GetMessageHeader(wire));
                    Assert.Equal(DraneRenRemoteCmd.TransferFile2ReqCmd, got.GetCommandId());
                    Assert.Equal(id, got._id);
                    Assert.Equal("sub", got._relativePath);
                    Assert.Equal(index, got._chunkFileIndex);
                    if (index == 0)
                    {
                        // The first chunk creates the file using the total length carried in the
                        // message; later chunks are appended in order, and HasFullFile is expected
                        // true after the third.
                        pf.InitFile(Path.Combine(dir, got._fileName), got._chunk, got._fileLength, 1);
                    }
                    else
                    {
                        pf.AppendBuffer(got._chunk);
                    }
                }
                Assert.True(pf.HasFullFile());
                string path = pf.GetFilePath();
                // ClearData is called before the file is read back, and again in finally so
                // cleanup runs even when an assertion fails.
                pf.ClearData();
                Assert.Equal(content, File.ReadAllBytes(path));
            }
            finally
            {
                pf.ClearData();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void BinaryMsgSegmentRoundTrips()
        {
            // Values 0 to 299 wrap when cast to byte, so 256 to 299 become 0 to 43.
            byte[] data = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
            BinaryMsg outgoing = new BinaryMsg();
            // Sequence number 2 out of 5 segments, both of which the incoming side must read back
            // from the segment.
            Assert.True(outgoing.InitOutgoingMsg(DraneRenRemoteCmd.LoginReqCmd, data, 2, 5));

            BinaryMsg incoming = new BinaryMsg();
            Assert.True(incoming.InitIncomingMsg(outgoing._bMsg));
            Assert.Equal(DraneRenRemoteCmd.LoginReqCmd, incoming.GetCommandId());
            Assert.Equal(300, incoming._dataLength);
            Assert.Equal(2, incoming._sequenceNumber);
            Assert.Equal(5, incoming._totalInSequence);
            // The payload begins at BinaryMsg_StartOfDataOffset and runs for _dataLength bytes.
            Assert.Equal(data, incoming._bMsg.Skip(BinaryMsg.BinaryMsg_StartOfDataOffset).Take(incoming._dataLength).ToArray());

            byte[] bad = (byte[])outgoing._bMsg.Clone();
            // Flipping one bit of byte 1 must make InitIncomingMsg refuse the whole segment.
            bad[1] ^= 0x01;
            Assert.False(new BinaryMsg().InitIncomingMsg(bad));
        }
    }
}
