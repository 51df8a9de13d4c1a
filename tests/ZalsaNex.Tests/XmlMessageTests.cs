using Xunit;
using ZalsaNex;

namespace ZalsaNex.Tests
{
    // XML wire messages framed with the 13-byte header.
    public class XmlMessageTests
    {
        internal static byte[] LoginFrame()
        {
            LoginReq req = new LoginReq();
            req.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, "alice", "secret", false, "HASH1");
            return req.GetXml();
        }

        [Fact]
        public void LoginReqFramedAndDecodedComesBackEqual()
        {
            byte[] frame = LoginFrame();
            LoginReq reader = new LoginReq();
            MessageHeaderData mhd = reader.GetMessageHeader(frame);

            Assert.NotNull(mhd);
            Assert.Equal(frame.Length, mhd.MessageLength);
            Assert.Equal(DraneRenRemoteCmd.LoginReqCmd, mhd.CommandId);
            Assert.True(mhd.IsXml);

            reader.InitfromXml(frame, mhd);
            Assert.Equal(DraneRenRemoteCmd.LoginReqCmd, reader.GetCommandId());
            Assert.Equal(DraneRenRemoteCmdResult.NoStatus, reader.GetStatusResult());
            Assert.Equal("alice", reader.UserName);
            Assert.Equal("secret", reader.Password);
            Assert.False(reader.Force);
            Assert.Equal("HASH1", reader._hashedPassword);

            // text outside ASCII survives the UTF-8 payload
            LoginReq accented = new LoginReq();
            accented.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, "Zoë Müller", "pässwörd", false, "HASH1");
            byte[] accentedFrame = accented.GetXml();
            LoginReq accentedReader = new LoginReq();
            MessageHeaderData accentedHeader = accentedReader.GetMessageHeader(accentedFrame);
            Assert.Equal(accentedFrame.Length, accentedHeader.MessageLength);
            accentedReader.InitfromXml(accentedFrame, accentedHeader);
            Assert.Equal("Zoë Müller", accentedReader.UserName);
            Assert.Equal("pässwörd", accentedReader.Password);
        }

        [Fact]
        public void DamagedCheckPatternGivesNoHeaderAndFails()
        {
            byte[] frame = LoginFrame();
            frame[0] ^= 0xFF;
            LoginReq reader = new LoginReq();
            MessageHeaderData mhd = reader.GetMessageHeader(frame);

            Assert.Null(mhd);
            reader.InitfromXml(frame, mhd);
            Assert.Equal(DraneRenRemoteCmdResult.Fail, reader.GetStatusResult());
        }

        [Fact]
        public void XmlOfAnotherMessageFails()
        {
            byte[] frame = LoginFrame();
            LogoffReq reader = new LogoffReq();
            reader.InitfromXml(frame, reader.GetMessageHeader(frame));
            Assert.Equal(DraneRenRemoteCmdResult.Fail, reader.GetStatusResult());
        }
    }
}
