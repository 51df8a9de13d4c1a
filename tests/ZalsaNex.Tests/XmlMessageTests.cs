/*
 * Checks the XML messages that travel inside a binary frame: GetXml builds the whole frame,
 * GetMessageHeader reads its header, and InitfromXml fills a message from the frame and that
 * header. The tests cover a clean round trip, a damaged header, a frame read by the wrong message
 * type, and a message read twice. They also check the JSON from CVLDataNotif and the sort order of
 * InstitutionStatus and GroupStatus.
 */
using System.Collections.Generic;
using Xunit;
using ZalsaNex;

namespace ZalsaNex.Tests
{
    // XML wire messages framed with the 13-byte header.
    public class XmlMessageTests
    {
        /// <summary>
        /// Returns the complete framed bytes of a login request with Force off and a hashed
        /// password; both the clean and the damaged-frame tests use it.
        /// </summary>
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
            // The header's length counts the whole frame, header included, not just the XML
            // payload.
            Assert.Equal(frame.Length, mhd.MessageLength);
            Assert.Equal(DraneRenRemoteCmd.LoginReqCmd, mhd.CommandId);
            Assert.True(mhd.IsXml);

            reader.InitfromXml(frame, mhd);
            Assert.Equal(DraneRenRemoteCmd.LoginReqCmd, reader.GetCommandId());
            // NoStatus is what a successful read leaves, while failed reads below leave Fail.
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
            // The accented names take more than one byte each in UTF-8, so this only holds if
            // MessageLength counts bytes rather than characters.
            Assert.Equal(accentedFrame.Length, accentedHeader.MessageLength);
            accentedReader.InitfromXml(accentedFrame, accentedHeader);
            Assert.Equal("Zoë Müller", accentedReader.UserName);
            Assert.Equal("pässwörd", accentedReader.Password);
        }

        [Fact]
        public void DamagedCheckPatternGivesNoHeaderAndFails()
        {
            byte[] frame = LoginFrame();
            // Inverting every bit of the first byte breaks the check pattern at the start of the
            // frame.
            frame[0] ^= 0xFF;
            LoginReq reader = new LoginReq();
            MessageHeaderData mhd = reader.GetMessageHeader(frame);

            Assert.Null(mhd);
            // A null header is passed on purpose: InitfromXml must record Fail instead of
            // throwing.
            reader.InitfromXml(frame, mhd);
            Assert.Equal(DraneRenRemoteCmdResult.Fail, reader.GetStatusResult());
        }

        [Fact]
        public void XmlOfAnotherMessageFails()
        {
            byte[] frame = LoginFrame();
            LogoffReq reader = new LogoffReq();
            // The frame is a well-formed login request, so the failure comes from reading it as a
            // logoff request.
            reader.InitfromXml(frame, reader.GetMessageHeader(frame));
            Assert.Equal(DraneRenRemoteCmdResult.Fail, reader.GetStatusResult());
        }

        [Fact]
        public void DeviceUpdateReadTwiceKeepsOneTypePerDevice()
        {
            UpdateDevicesReq req = new UpdateDevicesReq();
            req.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, new List<Device_Struct> { new Device_Struct { pk = 7, name = "camera" } }, new List<UpdateType> { UpdateType.Delete });
            byte[] frame = req.GetXml();

            UpdateDevicesReq reader = new UpdateDevicesReq();
            // The reader starts with null lists, then reads the same frame twice; one entry in
            // each list afterwards shows that a read replaces the lists rather than appending to
            // them.
            reader.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, null, null);
            reader.InitfromXml(frame, reader.GetMessageHeader(frame));
            reader.InitfromXml(frame, reader.GetMessageHeader(frame));
            Assert.Equal(DraneRenRemoteCmdResult.NoStatus, reader.GetStatusResult());
            Assert.Equal(new[] { UpdateType.Delete }, reader.typeCol.ToArray());
            Assert.Equal("camera", Assert.Single(reader.deviceCol).name);
        }

        [Fact]
        public void CvlDataJsonKeepsQuotesAndBackslashesInNames()
        {
            CVLDataNotif notif = new CVLDataNotif();
            notif.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, C2StatesEnum.NOTRUNNING, "Bed \"3\"", new List<string> { "C:\\cam" }, null, "O\"Neil");
            // Quotes become \" and the backslash becomes \\; the enum is written by name, and the
            // null available-camera list is written as [].
            Assert.Equal("{\"C2State\":\"NOTRUNNING\",\"MainCam\":\"Bed \\\"3\\\"\",\"PIPCams\":[{\"name\":\"C:\\\\cam\"}],\"AvailCams\":[],\"PatientName\":\"O\\\"Neil\"}", notif.GetJson());
        }

        [Fact]
        public void InstitutionsAndGroupsSortByNameThenNumericKey()
        {
            List<InstitutionStatus> insts = new List<InstitutionStatus> { new InstitutionStatus("Clinic", 10), new InstitutionStatus("Clinic 1", 2), new InstitutionStatus("Clinic", 9) };
            insts.Sort();
            // Names sort first and equal names then sort by numeric key, so 9 comes before 10 even
            // though "10" sorts before "9" as text.
            Assert.Equal(new[] { "Clinic/9", "Clinic/10", "Clinic 1/2" }, insts.ConvertAll(i => i.InstName + "/" + i.Pk).ToArray());
            // Joining name and key would give "Clinic 12" for both of these, so a nonzero result
            // shows the two parts are compared separately.
            Assert.NotEqual(0, new InstitutionStatus("Clinic 1", 2).CompareTo(new InstitutionStatus("Clinic ", 12)));

            List<GroupStatus> groups = new List<GroupStatus> { new GroupStatus("Ward", 10, ""), new GroupStatus("Ward", 9, "") };
            groups.Sort();
            // Group keys are decimals; the same name-then-key order and the same joined-text case
            // are checked for groups.
            Assert.Equal(new[] { 9m, 10m }, groups.ConvertAll(g => g.Pk).ToArray());
            Assert.NotEqual(0, new GroupStatus("Ward 1", 2, "").CompareTo(new GroupStatus("Ward ", 12, "")));
        }
    }
}
