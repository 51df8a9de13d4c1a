using System.Linq;
using Xunit;
using ZalsaNex;

namespace ZalsaNex.Tests
{
    // J6: back-end web service bodies.
    public class WebServiceTests
    {
        private static readonly string[] PatientKeys =
        {
            "databaseid", "patientid", "otherid", "lastname", "firstname", "sex", "birthdate", "address1", "address2", "city", "state", "country",
            "zipcode", "phonenumber", "email", "alerts", "allergies", "institution", "bloodtype", "bloodrh", "height", "weight", "ssn"
        };

        private static string Value(string key, int n)
        {
            return key == "databaseid" ? (10 + n).ToString() : key + "-" + n;
        }

        private static string[] Fields(WSPatient p)
        {
            return new[] { p.PatientDBID.ToString(), p.PatientID, p.OtherID, p.LastName, p.FirstName, p.Sex, p.DateOfBirth, p.Address1, p.Address2, p.City, p.State,
                p.Country, p.ZipCode, p.PhoneNumber, p.Email, p.Alerts, p.Allergies, p.Institution, p.BloodType, p.RhType, p.Height, p.Weight, p.SSN };
        }

        [Fact]
        public void ListPatientsReplyFillsEveryPatient()
        {
            string json = "{\"patients\":[" + string.Join(",", new[] { 1, 2 }.Select(n =>
                "{" + string.Join(",", PatientKeys.Select(k => "\"" + k + "\":\"" + Value(k, n) + "\"")) + "}")) + "]}";

            WebServiceListPatientsResp resp = new WebServiceListPatientsResp();
            resp.InitFromJSON(json);

            Assert.Equal(2, resp.Patients.Count);
            for (int n = 1; n <= 2; n++)
            {
                Assert.Equal(PatientKeys.Select(k => Value(k, n)).ToArray(), Fields(resp.Patients[n - 1]));
            }

            WebServiceListPatientsResp failed = new WebServiceListPatientsResp();
            failed.InitFromJSON("{\"error\":\"Session expired\"}");
            Assert.Equal("session expired", failed.error);
            Assert.Empty(failed.Patients);
        }

        [Fact]
        public void LoginReqJsonReadsBack()
        {
            WebServiceLoginReq req = new WebServiceLoginReq();
            req.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, "dr.who", "pw-1", 42, "app-7", "192.0.2.5", "machine-9", "LIC-123", "00-1A-2B-3C-4D-5E");

            WebServiceLoginReq back = new WebServiceLoginReq();
            back.InitFromJSON(req.GetJSON());

            Assert.Equal("dr.who", back.UserName);
            Assert.Equal("pw-1", back.Password);
            Assert.Equal(42, back.ProductId);
            Assert.Equal("machine-9", back.MachineId);
            Assert.Equal("192.0.2.5", back.IpAddress);
            Assert.Equal("00-1A-2B-3C-4D-5E", back.MACAddress);
            Assert.Equal("LIC-123", back.LicenseKey);
            Assert.Equal("app-7", back.ApplicationId);
        }
    }
}
