/*
 * Checks that the back-end web service message classes read reply JSON into their fields and build
 * request bodies and URLs. Reply types are checked with hand-built JSON and their InitFromJSON
 * result. Login requests are checked by a round trip: GetJSON from one instance is read back by
 * InitFromJSON on another. Patient replies are checked against two shared tables, PatientKeys and
 * Fields, which must stay in the same order. Several cases put commas, colons, quotes, ampersands
 * or plus signs inside values to check that these characters survive escaping or encoding.
 */
using System.Linq;
using Xunit;
using ZalsaNex;

namespace ZalsaNex.Tests
{
    // Back-end web service bodies.
    public class WebServiceTests
    {
        /// <summary>
        /// JSON keys of one patient record, in the same order as the properties returned by Fields;
        /// the test compares the two arrays position by position, so adding a key here needs a
        /// matching property at the same index there.
        /// </summary>
        private static readonly string[] PatientKeys =
        {
            "databaseid", "patientid", "otherid", "lastname", "firstname", "sex", "birthdate", "address1", "address2", "city", "state", "country",
            "zipcode", "phonenumber", "email", "alerts", "allergies", "institution", "bloodtype", "bloodrh", "height", "weight", "ssn"
        };

        /// <summary>
        /// Makes a distinct value for each key and patient, such as "lastname-2"; databaseid gets a
        /// plain number instead (n = 1 gives "11") so it can be read into PatientDBID and still
        /// match after Fields calls ToString.
        /// </summary>
        private static string Value(string key, int n)
        {
            return key == "databaseid" ? (10 + n).ToString() : key + "-" + n;
        }

        /// <summary>
        /// Reads a parsed patient back in PatientKeys order, so "birthdate" lines up with
        /// DateOfBirth, "bloodrh" with RhType and "databaseid" with PatientDBID.
        /// </summary>
        private static string[] Fields(WSPatient p)
        {
            return new[] { p.PatientDBID.ToString(), p.PatientID, p.OtherID, p.LastName, p.FirstName, p.Sex, p.DateOfBirth, p.Address1, p.Address2, p.City, p.State,
                p.Country, p.ZipCode, p.PhoneNumber, p.Email, p.Alerts, p.Allergies, p.Institution, p.BloodType, p.RhType, p.Height, p.Weight, p.SSN };
        }

        [Fact]
        public void ListPatientsReplyFillsEveryPatient()
        {
            // Builds {"patients":[{...},{...}]} for patients 1 and 2, with every value quoted as a
            // string, including the numeric database id.
            string json = "{\"patients\":[" + string.Join(",", new[] { 1, 2 }.Select(n =>
                "{" + string.Join(",", PatientKeys.Select(k => "\"" + k + "\":\"" + Value(k, n) + "\"")) + "}")) + "]}";

            WebServiceListPatientsResp resp = new WebServiceListPatientsResp();
            Assert.True(resp.InitFromJSON(json));

            Assert.Equal(2, resp.Patients.Count);
            for (int n = 1; n <= 2; n++)
            {
                // Patient n sits at index n - 1, so this also checks that the list keeps the order
                // of the JSON array.
                Assert.Equal(PatientKeys.Select(k => Value(k, n)).ToArray(), Fields(resp.Patients[n - 1]));
            }

            // An error reply must make InitFromJSON return false, lower-case the message into
            // error ("Session expired" becomes "session expired") and leave Patients empty rather
            // than null.
            WebServiceListPatientsResp failed = new WebServiceListPatientsResp();
            Assert.False(failed.InitFromJSON("{\"error\":\"Session expired\"}"));
            Assert.Equal("session expired", failed.error);
            Assert.Empty(failed.Patients);
        }

        [Fact]
        public void LoginReqJsonReadsBack()
        {
            WebServiceLoginReq req = new WebServiceLoginReq();
            // The password holds a comma, colon, quote, braces and a backslash, so the round trip
            // only passes if GetJSON escapes them and InitFromJSON unescapes them.
            req.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, "dr.who", "p,w:1\"{x}\\", 42, "app-7", "192.0.2.5", "machine-9", "LIC-123", "00:1A:2B:3C:4D:5E");

            WebServiceLoginReq back = new WebServiceLoginReq();
            Assert.True(back.InitFromJSON(req.GetJSON()));

            Assert.Equal("dr.who", back.UserName);
            Assert.Equal("p,w:1\"{x}\\", back.Password);
            Assert.Equal(42, back.ProductId);
            Assert.Equal("machine-9", back.MachineId);
            Assert.Equal("192.0.2.5", back.IpAddress);
            Assert.Equal("00:1A:2B:3C:4D:5E", back.MACAddress);
            Assert.Equal("LIC-123", back.LicenseKey);
            Assert.Equal("app-7", back.ApplicationId);
        }

        [Fact]
        public void PhysicianRepliesKeepValuesWithCommas()
        {
            WebServiceListPhysiciansResp list = new WebServiceListPhysiciansResp();
            // The first physician has commas inside fullname and specialties, and the second
            // leaves out city, specialties and viewallpatients, so only its id fields are checked.
            Assert.True(list.InitFromJSON("{\"physicians\":[{\"physiciandbid\":5,\"physicianid\":\"D1\",\"fullname\":\"Smith, John\",\"city\":\"Reno\"," +
                "\"specialties\":\"cardiology, nephrology\",\"viewallpatients\":true},{\"physiciandbid\":6,\"physicianid\":\"D2\",\"fullname\":\"Roe\"}]}"));
            Assert.Equal(2, list.Physicians.Count);
            WSPhysician first = list.Physicians[0];
            Assert.Equal(new object[] { 5, "D1", "Smith, John", "Reno", "cardiology, nephrology", true },
                new object[] { first.PhysicianDBID, first.PhysicianID, first.FullName, first.City, first.Specialties, first.ViewAllPatients });
            Assert.Equal(6, list.Physicians[1].PhysicianDBID);
            Assert.Equal("D2", list.Physicians[1].PhysicianID);

            WebServicePatientPhysiciansResp assigned = new WebServicePatientPhysiciansResp();
            Assert.True(assigned.InitFromJSON("{\"physicians\":[{\"physicianid\":\"D1\",\"physicianname\":\"Smith, John\"},{\"physicianid\":\"D2\",\"physicianname\":\"Roe\"}]}"));
            // The assigned-physician reply stores physicianname in FullName; joining id and name
            // with ":" checks both the values and their order.
            Assert.Equal(new[] { "D1:Smith, John", "D2:Roe" }, assigned.PatientPhysicians.Select(p => p.PhysicianID + ":" + p.FullName).ToArray());
        }

        [Fact]
        public void FlatRepliesReportSuccessfulParse()
        {
            WebServiceLoginResp login = new WebServiceLoginResp();
            Assert.True(login.InitFromJSON("{\"login\":\"ok\",\"user\":\"Roe, Ann\",\"token\":\"T1\"}"));
            Assert.Equal("Roe, Ann", login.UserName);
            Assert.Equal("T1", login.Token);
            WebServiceEmergencyLoginResp emergency = new WebServiceEmergencyLoginResp();
            Assert.True(emergency.InitFromJSON("{\"login\":\"ok\",\"token\":\"T2\"}"));
            Assert.Equal("T2", emergency.Token);
            WebServiceLogoutResp logout = new WebServiceLogoutResp();
            Assert.True(logout.InitFromJSON("{\"logout\":\"ok\"}"));
            Assert.Equal("ok", logout.LogoutStatus);
            WebServiceVerifyResp verify = new WebServiceVerifyResp();
            Assert.True(verify.InitFromJSON("{\"authorization\":\"granted\"}"));
            Assert.Equal("granted", verify.VerifyStatus);
            WebServiceSavePatientResp saved = new WebServiceSavePatientResp();
            // success and failed arrive as numbers while patientdbid arrives as a quoted string,
            // and PatientDBID keeps it as the text "77".
            Assert.True(saved.InitFromJSON("{\"success\":1,\"patientdbid\":\"77\",\"failed\":0}"));
            Assert.Equal("77", saved.PatientDBID);
            WebServiceAssignPhysicianResp assigned = new WebServiceAssignPhysicianResp();
            Assert.True(assigned.InitFromJSON("{\"action\":\"assign_provider\",\"failed\":0,\"error\":\"\",\"success\":1}"));
            Assert.Equal(1, assigned.Success);
        }

        [Fact]
        public void RepliesKeepColonsAndCommasInValues()
        {
            // A message holding both a colon and a comma, the two separators a naive split of the
            // reply would break on.
            const string Text = "Token expired: log in again, please";
            WebServiceVerifyResp verify = new WebServiceVerifyResp();
            // The return values of these calls are not asserted, because the replies report a
            // denial or failure; only the stored error text is checked.
            verify.InitFromJSON("{\"authorization\":\"denied\",\"error\":\"" + Text + "\"}");
            Assert.Equal(Text, verify.ErrorMessage);
            WebServiceSavePatientResp saved = new WebServiceSavePatientResp();
            saved.InitFromJSON("{\"success\":0,\"error\":\"" + Text + "\",\"failed\":1}");
            Assert.Equal(new object[] { Text, 1 }, new object[] { saved.Error, saved.Failed });
            WebServiceEmergencyLoginResp emergency = new WebServiceEmergencyLoginResp();
            emergency.InitFromJSON("{\"login\":\"failed\",\"error\":\"" + Text + "\"}");
            Assert.Equal(Text, emergency.ErrorMessage);
            WebServiceLogoutResp logout = new WebServiceLogoutResp();
            logout.InitFromJSON("{\"logout\":\"failed\",\"error\":\"" + Text + "\"}");
            Assert.Equal(Text, logout.ErrorMessage);
            WebServiceAssignPhysicianResp assigned = new WebServiceAssignPhysicianResp();
            assigned.InitFromJSON("{\"action\":\"assign_provider\",\"failed\":1,\"error\":\"" + Text + "\",\"success\":0}");
            Assert.Equal(Text, assigned.Error);

            WebServiceListPatientsResp patients = new WebServiceListPatientsResp();
            patients.InitFromJSON("{\"error\":\"" + Text + "\"}");
            // The list-patients reply lower-cases its error message, so the expected text is
            // lower-cased too.
            Assert.Equal(Text.ToLower(), patients.error);
            // The same instance is reused after the error reply; this record gives only databaseid
            // and alerts, and the alert holds a colon.
            Assert.True(patients.InitFromJSON("{\"patients\":[{\"databaseid\":\"3\",\"alerts\":\"Note: latex allergy\"}]}"));
            Assert.Equal("Note: latex allergy", patients.Patients[0].Alerts);
            WebServicePatientPhysiciansResp physicians = new WebServicePatientPhysiciansResp();
            Assert.True(physicians.InitFromJSON("{\"physicians\":[{\"physicianid\":\"D1\",\"physicianname\":\"Roe: cardiology\"}]}"));
            Assert.Equal("Roe: cardiology", physicians.PatientPhysicians[0].FullName);
        }

        [Fact]
        public void SavePatientUrlEncodesValues()
        {
            WebServiceSavePatientReq req = new WebServiceSavePatientReq();
            // address1 is passed by name, so the other optional fields are left at their defaults.
            req.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, "P1", "Roe & Sons", "Ann Marie", "F", "1980-01-02", address1: "1+2=3 Main");
            // Form encoding turns spaces into "+", "&" into %26, "+" into %2B and "=" into %3D;
            // only the six fields supplied appear in the URL, in this order.
            Assert.Equal("patientID=P1&lastName=Roe+%26+Sons&firstName=Ann+Marie&sex=F&dob=1980-01-02&address1=1%2B2%3D3+Main", req.GetURL());
        }
    }
}
