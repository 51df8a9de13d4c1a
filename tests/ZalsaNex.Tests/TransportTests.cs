/*
 * Round-trips message objects through their binary transport form. Each test builds a message,
 * serializes it with GetTransportByteStream, rebuilds it with GetObjectInstance and compares
 * fields one by one, nested lists included. The last test hands GetObjectInstance a frame whose
 * payload holds a type outside the message set and expects deserialization to be refused.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Xunit;
using ZalsaNex;

namespace ZalsaNex.Tests
{
    // Binary transport through BinaryFormatter inside TransportMessage.
    public class TransportTests
    {
        private static UserStatus User(string name, decimal pk, params DeviceItem[] devices)
        {
            return new UserStatus { UserName = name, UserPk = pk, status = OnlineStatus.Online, Devices = new List<DeviceItem>(devices), address = "10.0.0." + pk };
        }

        [Fact]
        public void GetUsersRespWithUsersAndDevicesSurvives()
        {
            GetUsersResp resp = new GetUsersResp();
            // Group key 7 and two users, one with two devices in different states and one with
            // none, so both a filled and an empty device list cross the wire.
            resp.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, DraneRenRemoteCmdResult.Success, 7,
                new List<UserStatus> { User("ann", 1, new DeviceItem("cam", true), new DeviceItem("steth", false)), User("bob", 2) });

            GetUsersResp back = new GetUsersResp().GetObjectInstance(resp.GetTransportByteStream());

            Assert.Equal(DraneRenRemoteCmd.GetUsersRespCmd, back.GetCommandId());
            Assert.Equal(DraneRenRemoteCmdResult.Success, back.GetStatusResult());
            Assert.Equal(7, back.GroupPk);
            Assert.Equal(2, back._UserStatusCol.Count);
            for (int i = 0; i < 2; i++)
            {
                // Users and devices are compared by position, so the order of both lists must
                // survive serialization.
                UserStatus a = resp._UserStatusCol[i], b = back._UserStatusCol[i];
                Assert.Equal(a.UserName, b.UserName);
                Assert.Equal(a.UserPk, b.UserPk);
                Assert.Equal(a.status, b.status);
                Assert.Equal(a.address, b.address);
                Assert.Equal(a.Devices.Count, b.Devices.Count);
                for (int d = 0; d < a.Devices.Count; d++)
                {
                    Assert.Equal(a.Devices[d].DeviceName, b.Devices[d].DeviceName);
                    Assert.Equal(a.Devices[d].DeviceState, b.Devices[d].DeviceState);
                }
            }
        }

        [Fact]
        public void WebServiceListPatientsRespSurvives()
        {
            List<WSPatient> patients = new List<WSPatient>
            {
                new WSPatient { PatientDBID = 11, PatientID = "P1", LastName = "Doe", FirstName = "Jane" },
                new WSPatient { PatientDBID = 12, PatientID = "P2", LastName = "Roe", FirstName = "Rick" }
            };
            WebServiceListPatientsResp resp = new WebServiceListPatientsResp();
            // "" and "{}" fill the last two arguments; only the JSON value is checked after the
            // round trip.
            resp.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, patients, "", "{}");

            WebServiceListPatientsResp back = new WebServiceListPatientsResp().GetObjectInstance(resp.GetTransportByteStream());

            Assert.Equal(2, back.Patients.Count);
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal(patients[i].PatientDBID, back.Patients[i].PatientDBID);
                Assert.Equal(patients[i].PatientID, back.Patients[i].PatientID);
                Assert.Equal(patients[i].LastName, back.Patients[i].LastName);
                Assert.Equal(patients[i].FirstName, back.Patients[i].FirstName);
            }
            Assert.Equal("{}", back.JSON);
        }

        [Fact]
        public void BinderRefusesForeignType()
        {
            TransportMessage tpm = new TransportMessage();
            // The TransportMessage carries a serialized System.Version as its payload, a type that
            // is not one of the messages.
            tpm.Init(DraneRenRemoteCmd.LoginReqCmd, SerializeMessage<Version>.Object2ByteArray(new Version(1, 2)));
            byte[] inner = SerializeMessage<TransportMessage>.Object2ByteArray(tpm);
            // The serialized TransportMessage is placed at offset 13, after 13 bytes left zero,
            // which is where GetObjectInstance reads a frame's payload.
            byte[] frame = new byte[13 + inner.Length];
            Buffer.BlockCopy(inner, 0, frame, 13, inner.Length);

            // A SerializationException must come out of GetObjectInstance itself, rather than a
            // Version being built or a cast failing later.
            Assert.Throws<SerializationException>(() => new LoginReq().GetObjectInstance(frame));
        }
    }
}
