/*
 * Defines the messages exchanged with a remote web service and the patient and physician records
 * some of them carry. Each request or response class derives from BaseMessage, fixes its command
 * id in its constructor, and starts with Unknown endpoints and empty strings. Callers fill a
 * message through one of its Init overloads, and GetTransportByteStream passes the whole instance
 * to the base GetByteStream. Every SetTransactionID override calls the base and then copies the id
 * into a public TransactionID field. Responses built from service JSON keep the raw text in their
 * JSON field and take it apart by string replacement and splitting rather than a JSON library,
 * while the login request can both write and read its own JSON.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace ZalsaNex
{
	/// <summary>
	/// Physician record filled by WebServiceListPhysiciansResp.InitFromJSON. The constructor sets
	/// PhysicianDBID to -1, ViewAllPatients to false and every string to empty, so a reply that
	/// lacks some keys still leaves no null members.
	/// </summary>
	[Serializable]
	public class WSPhysician
	{
		/// <summary>
		/// Set from the physiciandbid key with Convert.ToInt32. It stays -1 when that key is
		/// absent.
		/// </summary>
		public int PhysicianDBID {get; set;}
		public string PhysicianID {get; set;}
		public string FullName {get; set;}
		public string Address1 {get; set;}
		public string Address2 {get; set;}
		public string City {get; set;}
		public string State {get; set;}
		public string Country {get; set;}
		public string ZipCode {get; set;}
		public string PhoneNumber {get; set;}
		public string Email {get; set;}
		public string Specialties {get; set;}
		/// <summary>
		/// Parsed with Convert.ToBoolean, which accepts only true or false in any letter case and
		/// throws FormatException on other text such as 1.
		/// </summary>
		public bool ViewAllPatients {get; set;}

		public WSPhysician()
		{
			this.PhysicianDBID = -1;
			this.PhysicianID = "";
			this.FullName = "";
			this.Address1 = "";
			this.Address2 = "";
			this.City = "";
			this.State = "";
			this.Country = "";
			this.ZipCode = "";
			this.PhoneNumber = "";
			this.Email = "";
			this.Specialties = "";
			this.ViewAllPatients = false;
		}
	}
	
	/// <summary>
	/// Patient record built by WebServiceListPatientsResp.InitFromJSON. Every text field, including
	/// DateOfBirth, Height and Weight, keeps the raw string from the reply without conversion. With
	/// the constructor defaults, an absent key leaves an empty string, or -1 for PatientDBID.
	/// </summary>
	[Serializable]
	public class WSPatient
	{
		/// <summary>
		/// Filled from the databaseid key, not a key named after this property.
		/// </summary>
		public int PatientDBID {get; set;}
		public string PatientID {get; set;}
		public string OtherID {get; set;}
		public string LastName {get; set;}
		public string FirstName {get; set;}
		public string Sex {get; set;}
		/// <summary>
		/// Filled from the birthdate key and stored unparsed.
		/// </summary>
		public string DateOfBirth {get; set;}
		public string Address1 {get; set;}
		public string Address2 {get; set;}
		public string City {get; set;}
		public string State {get; set;}
		public string Country {get; set;}
		public string ZipCode {get; set;}
		public string PhoneNumber {get; set;}
		public string Email {get; set;}
		public string Alerts {get; set;}
		public string Allergies {get; set;}
		public string Institution {get; set;}
		public string BloodType {get; set;}
		/// <summary>
		/// Filled from the bloodrh key.
		/// </summary>
		public string RhType {get; set;}
		public string Height {get; set;}
		public string Weight {get; set;}
		public string SSN {get; set;}

		public WSPatient()
		{
			this.PatientDBID = -1;
			this.PatientID = "";
			this.OtherID = "";
			this.LastName = "";
			this.FirstName = "";
			this.Sex = "";
			this.DateOfBirth = "";
			this.Address1 = "";
			this.Address2 = "";
			this.City = "";
			this.State = "";
			this.Country = "";
			this.ZipCode = "";
			this.PhoneNumber = "";
			this.Email = "";
			this.Alerts = "";
			this.Allergies = "";
			this.Institution = "";
			this.BloodType = "";
			this.RhType = "";
			this.Height = "";
			this.Weight = "";
			this.SSN = "";
		}
	}

	/// <summary>
	/// Patient-to-physician link record. None of the parsers here create it. Its constructor
	/// defaults DatabaseID to -1 and the strings to empty.
	/// </summary>
	[Serializable]
	public class WSPatientPhysicians
	{
		public int DatabaseID {get; set;}
		public string PatientID {get; set;}
		public string PhysicianID {get; set;}
		public string FullName {get; set;}

		public WSPatientPhysicians()
		{
			this.DatabaseID = -1;
			this.PatientID = "";
			this.PhysicianID = "";
			this.FullName = "";
		}
	}

	/// <summary>
	/// Login request that identifies an installation by AET, institution, product, machine, network
	/// and PACS addresses and license key. It carries no user name or password.
	/// </summary>
	[Serializable]
	public class WebServiceEmergencyLoginReq : BaseMessage<WebServiceEmergencyLoginReq>
    {
        /// <summary>
        /// Holds the same id as the base after SetTransactionID, so the id also travels as a plain
        /// public field of the message.
        /// </summary>
        public string TransactionID;
		public string DraneRenAET;
		public string Institution;
		public int ProductId;
		public string ApplicationId;
		public string IPAddress;
		public string MachineId;
		public string PACSStorageIP;
		public string PACSWorklistIP;
		public string PACSCommitmentIP;
		public string LicenseKey;
		public string MACAddress;

		/// <summary>
		/// ProductId starts at 0 here, whereas WebServiceLoginReq starts it at -1.
		/// </summary>
		public WebServiceEmergencyLoginReq()
		{
			this.CommandId = DraneRenRemoteCmd.WebServiceEmergencyLoginReqCmd;
			this.SourceEndpoint = ApplicationEndpoint.Unknown;
			this.DestinationEndpoint = ApplicationEndpoint.Unknown;
			this.TransactionID = "";
			this.DraneRenAET = "";
			this.Institution = "";
			this.ProductId = 0;
			this.ApplicationId = "";
			this.IPAddress = "";
			this.MachineId = "";
			this.PACSStorageIP = "";
			this.PACSWorklistIP = "";
			this.PACSCommitmentIP = "";
			this.LicenseKey = "";
			this.MACAddress = "";
		}

        /// <summary>
        /// Runs the base implementation first, then copies the same id into TransactionID so both
        /// agree.
        /// </summary>
        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            this.TransactionID = ID;
        }

        /// <summary>
        /// Full overload that also sets the three PACS addresses. Neither overload sets
        /// TransactionID, which is filled only through SetTransactionID. Both reset StatusResultId
        /// to NoStatus.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
			string dranerenaet, string institution, int productId, string applicatonId, string ipAddress, string machineId, string pacsstorage,
			string pacsworklist, string pacscommitment, string licenseKey, string macAddress)
        {
			this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
			this.DraneRenAET = dranerenaet;
			this.Institution = institution;
			this.ProductId = productId;
			this.ApplicationId = applicatonId;
			this.IPAddress = ipAddress;
			this.MachineId = machineId;
			this.PACSStorageIP = pacsstorage;
			this.PACSWorklistIP = pacsworklist;
			this.PACSCommitmentIP = pacscommitment;
			this.LicenseKey = licenseKey;
			this.MACAddress = macAddress;
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

		/// <summary>
		/// Overload for callers without PACS addresses. Those three fields keep their previous
		/// values, which are empty strings on a fresh instance.
		/// </summary>
		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
			string dranerenaet, string institution, int productId, string applicatonId, string ipAddress, string machineId,
			string licenseKey, string macAddress)
        {
			this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
			this.DraneRenAET = dranerenaet;
			this.Institution = institution;
			this.ProductId = productId;
			this.ApplicationId = applicatonId;
			this.IPAddress = ipAddress;
			this.MachineId = machineId;
			this.LicenseKey = licenseKey;
			this.MACAddress = macAddress;
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        /// <summary>
        /// Hands this instance to the base GetByteStream to produce the bytes sent on the
        /// transport.
        /// </summary>
        public override byte[] GetTransportByteStream() {
			return this.GetByteStream (this);
		}

		/// <summary>
		/// Builds the request body by string concatenation, passing every string value through
		/// JsonEscape. ProductID is written as a quoted string, so ProductId 3 appears as
		/// "ProductID":"3". Institution and TransactionID are not written.
		/// </summary>
		public string GetJSON()
		{
			string s = "{\"DraneRenAET\":\"" + JsonEscape(this.DraneRenAET) + "\",\"ProductID\":\"" + this.ProductId.ToString() + 
				"\",\"MachineID\":\"" + JsonEscape(this.MachineId) + "\",\"IPAddress\":\"" + JsonEscape(this.IPAddress) + "\",\"MACAddress\":\"" + 
				JsonEscape(this.MACAddress) + "\",\"PACSStorageIP\":\"" + JsonEscape(this.PACSStorageIP) + "\",\"PACSWorklistIP\":\"" + 
				JsonEscape(this.PACSWorklistIP) + "\",\"PACSCommitmentIP\":\"" + JsonEscape(this.PACSCommitmentIP) + "\",\"LicenseKey\":\"" + 
				JsonEscape(this.LicenseKey) + "\",\"ApplicationID\":\"" + JsonEscape(this.ApplicationId) + "\"}";

			return s;
		}
    }
	
	/// <summary>
	/// Reply to the emergency login. It is filled either by the nine-argument Init, by InitFromJSON
	/// from the service reply, or with only an error report by the three-argument Init.
	/// </summary>
	[Serializable]
	public class WebServiceEmergencyLoginResp : BaseMessage<WebServiceEmergencyLoginResp>
    {
        public string TransactionID;
        public ErrorReportEnum ErrorReport;
		public string LoginStatus;
		public string UserName;
		public string Profile;
		public string InstitutionName;
		public string Token;
		public string ErrorMessage;
		/// <summary>
		/// Raw reply text, kept so callers can still read it when parsing recognises no keys.
		/// </summary>
		public string JSON;
		
		public WebServiceEmergencyLoginResp()
		{
			this.CommandId = DraneRenRemoteCmd.WebServiceEmergencyLoginRespCmd;
			this.SourceEndpoint = ApplicationEndpoint.Unknown;
			this.DestinationEndpoint = ApplicationEndpoint.Unknown;
			this.TransactionID = "";
			this.LoginStatus = "";
			this.UserName = "";
			this.Profile = "";
			this.InstitutionName = "";
			this.Token = "";
			this.ErrorMessage = "";
			this.JSON = "";
			this.ErrorReport = ErrorReportEnum.None;
		}

        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            this.TransactionID = ID;
        }

        /// <summary>
        /// Unlike the request Init methods, this does not touch StatusResultId.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            string loginStatus, string userName, string profile, string institutionName, string token, string errorMessage, string json)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.LoginStatus = loginStatus;
            this.UserName = userName;
            this.Profile = profile;
            this.InstitutionName = institutionName;
            this.Token = token;
            this.ErrorMessage = errorMessage;
            this.JSON = json;
        }

        /// <summary>
        /// Calls the base overload, then also sets this class's own endpoint and ErrorReport
        /// fields.
        /// </summary>
        public override void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            ErrorReportEnum errorReport)
        {
            base.Init(sourceEndpoint, destinationEndpoint, errorReport);
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.ErrorReport = errorReport;
        }

        public override byte[] GetTransportByteStream() {
			return this.GetByteStream (this);
		}

		/// <summary>
		/// Parses a flat reply of key:value pairs. It strips all double quotes and braces, so
		/// quotes or braces inside a value are lost as well. Fields are then split on newline
		/// characters, so they are found only where the output of MarkFieldBoundaries puts a
		/// newline between them. Keys match case-insensitively, and unknown keys are ignored.
		/// </summary>
		public override bool InitFromJSON(string json)
		{
			base.InitFromJSON(json);
			bool Result = false;
			// Stored before the rewriting below, so JSON keeps the reply exactly as received.
			this.JSON = json;
						
			json = MarkFieldBoundaries(json);
			json = json.Replace("\"", "");
			json = json.Replace("{", "");
			json = json.Replace("}", "");
			
			string[] fields = json.Split(new Char[]{'\n'});
			// String.Split never returns null or an empty array, so this check always passes. The
			// method therefore returns true for any reply that reaches this point, even one with
			// no recognised key.
			if (fields != null && fields.Length > 0)
			{
				for (int i = 0; i < fields.Length; i ++)
				{
					// A limit of 2 splits only at the first colon, so a value such as 12:30 keeps
					// its colon. A line with no colon yields one item and is skipped.
					string[] items = fields[i].Split(new Char[]{':'}, 2);
					if (items != null && items.Length == 2)
					{
						// Example: the line " Login : OK " gives key login and value OK. Keys are
						// lowercased, but values keep their case.
						string key = items[0].Trim().ToLower();
						string value = items[1].Trim();
						if (key == "login")
						{
							this.LoginStatus = value;
						}
						else if (key == "user")
						{
							this.UserName = value;
						}
						else if (key == "profile")
						{
							this.Profile = value;
						}
					    else if (key == "institution")
					    {
						    this.InstitutionName = value;
					    }
						else if (key == "token")
						{
							this.Token = value;
						}
						else if (key == "error")
						{
							this.ErrorMessage = value;
						}
					}
				}
				Result = true;
			}
			return Result;
		}
	}

	/// <summary>
	/// Request with no payload beyond the endpoints and the transaction id.
	/// </summary>
	[Serializable]
	public class WebServiceIsActiveReq : BaseMessage<WebServiceIsActiveReq>
    {
        public string TransactionID;
		
		public WebServiceIsActiveReq()
		{
			this.CommandId = DraneRenRemoteCmd.WebServiceIsActiveReqCmd;
			this.SourceEndpoint = ApplicationEndpoint.Unknown;
			this.DestinationEndpoint = ApplicationEndpoint.Unknown;
			this.TransactionID = "";
		}

        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            this.TransactionID = ID;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }
		
        public override byte[] GetTransportByteStream() {
			return this.GetByteStream (this);
		}
	}

	/// <summary>
	/// Reply carrying an Active flag, a user name, a password and the raw JSON. It has no
	/// InitFromJSON override, so its fields are set only through Init.
	/// </summary>
	[Serializable]
	public class WebServiceIsActiveResp : BaseMessage<WebServiceIsActiveResp>
    {
        public string TransactionID;
        public ErrorReportEnum ErrorReport;
		public bool Active;
		public string UserName;
		public string Password;
		public string JSON;
		
		public WebServiceIsActiveResp()
		{
			this.CommandId = DraneRenRemoteCmd.WebServiceIsActiveRespCmd;
			this.SourceEndpoint = ApplicationEndpoint.Unknown;
			this.DestinationEndpoint = ApplicationEndpoint.Unknown;
			this.TransactionID = "";
			this.Active = false;
			this.UserName = "";
			this.Password = "";
			this.JSON = "";
			this.ErrorReport = ErrorReportEnum.None;
		}

        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            this.TransactionID = ID;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            bool active, string username, string password, string json)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
			this.Active = active;
			this.UserName = username;
			this.Password = password;
			this.JSON = json;
        }

        public override void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            ErrorReportEnum errorReport)
        {
            base.Init(sourceEndpoint, destinationEndpoint, errorReport);
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.ErrorReport = errorReport;
        }

        public override byte[] GetTransportByteStream() {
			return this.GetByteStream (this);
		}
    }
	
	/// <summary>
	/// Request carrying a user name and password, which Init stores exactly as given.
	/// </summary>
	[Serializable]
	public class WebServiceIsLoggedInReq : BaseMessage<WebServiceIsLoggedInReq>
    {
        public string TransactionID;
		public string UserName;
		public string Password;

		public WebServiceIsLoggedInReq()
		{
			this.CommandId = DraneRenRemoteCmd.WebServiceIsLoggedInReqCmd;
			this.SourceEndpoint = ApplicationEndpoint.Unknown;
			this.DestinationEndpoint = ApplicationEndpoint.Unknown;
			this.TransactionID = "";
			this.UserName = "";
			this.Password = "";
		}

        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            this.TransactionID = ID;
        }

		public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
			string username, string password)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
			this.UserName = username;
			this.Password = password;
        }

        public override byte[] GetTransportByteStream() {
			return this.GetByteStream (this);
		}
    }

	/// <summary>
	/// Reply carrying a LoggedIn flag and the raw JSON. Like WebServiceIsActiveResp, it is filled
	/// only through Init.
	/// </summary>
	[Serializable]
	public class WebServiceIsLoggedInResp : BaseMessage<WebServiceIsLoggedInResp>
    {
        public string TransactionID;
        public ErrorReportEnum ErrorReport;
		public bool LoggedIn;
		public string JSON;
		
		public WebServiceIsLoggedInResp()
		{
			this.CommandId = DraneRenRemoteCmd.WebServiceIsLoggedInRespCmd;
			this.SourceEndpoint = ApplicationEndpoint.Unknown;
			this.DestinationEndpoint = ApplicationEndpoint.Unknown;
			this.TransactionID = "";
			this.LoggedIn = false;
			this.JSON = "";
			this.ErrorReport = ErrorReportEnum.None;
		}

        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            this.TransactionID = ID;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            bool loggedin, string json)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.LoggedIn = loggedin;
			this.JSON = json;
        }

        public override void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            ErrorReportEnum errorReport)
        {
            base.Init(sourceEndpoint, destinationEndpoint, errorReport);
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.ErrorReport = errorReport;
        }

        public override byte[] GetTransportByteStream() {
			return this.GetByteStream (this);
		}
    }

	/// <summary>
	/// Patient search request. All three criteria default to empty strings.
	/// </summary>
	[Serializable]
	public class WebServiceListPatientsReq : BaseMessage<WebServiceListPatientsReq>
    {
        public string TransactionID;
		public string FirstName;
		public string LastName;
		public string PatientID;

		public WebServiceListPatientsReq()
		{
			this.CommandId = DraneRenRemoteCmd.WebServiceListPatientsReqCmd;
			this.SourceEndpoint = ApplicationEndpoint.Unknown;
			this.DestinationEndpoint = ApplicationEndpoint.Unknown;
			this.TransactionID = string.Empty;
			this.FirstName = string.Empty;
			this.LastName = string.Empty;
			this.PatientID = string.Empty;
		}

        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            this.TransactionID = ID;
        }

        /// <summary>
        /// The parameters come in the order last name, first name, patient id, which differs from
        /// the field order. Swapping lName and fName at a call site swaps the search fields without
        /// any error.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
        	string lName, string fName, string patID)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
			this.FirstName = fName;
			this.LastName = lName;
			this.PatientID = patID;
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }
		
        public override byte[] GetTransportByteStream() {
			return this.GetByteStream(this);
		}
	}
	
	/// <summary>
	/// Reply to a patient search. Its Patients list is built from the service JSON by InitFromJSON.
	/// </summary>
	[Serializable]
	public class WebServiceListPatientsResp : BaseMessage<WebServiceListPatientsResp>
    {
        public string TransactionID;
        public ErrorReportEnum ErrorReport;
		/// <summary>
		/// Starts as an empty list. InitFromJSON appends to it without clearing, so parsing twice
		/// into one instance accumulates patients. Init replaces the reference with the caller's
		/// own list.
		/// </summary>
		public List<WSPatient> Patients;
		/// <summary>
		/// Holds the text of an error reply, lowercased by InitFromJSON.
		/// </summary>
		public string error;
		public string JSON;
		
		public WebServiceListPatientsResp()
		{
			this.CommandId = DraneRenRemoteCmd.WebServiceListPatientsRespCmd;
			this.SourceEndpoint = ApplicationEndpoint.Unknown;
			this.DestinationEndpoint = ApplicationEndpoint.Unknown;
			this.TransactionID = "";
			this.Patients = new List<WSPatient>();
			this.error = "";
			this.JSON = "";
			this.ErrorReport = ErrorReportEnum.None;
		}

        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            this.TransactionID = ID;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            List<WSPatient> patients, string err, string json)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            // Keeps the caller's list object itself, so later changes the caller makes to it show
            // up in this message.
            this.Patients = patients;
			this.error = err;
			this.JSON = json;
        }

        public override void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            ErrorReportEnum errorReport)
        {
            base.Init(sourceEndpoint, destinationEndpoint, errorReport);
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.ErrorReport = errorReport;
        }

        public override byte[] GetTransportByteStream() {
			return this.GetByteStream (this);
		}

		/// <summary>
		/// After rewriting, the reply is recognised by one of three prefixes. An empty patients
		/// array returns true. An error object sets error and returns false. A non-empty patients
		/// array is parsed and returns true. Any other start returns false with nothing parsed.
		/// </summary>
		public override bool InitFromJSON(string json)
		{
			base.InitFromJSON(json);
			bool Result = false;
			this.JSON = json;
					
			// A closing quote followed by a comma becomes a semicolon, which serves as the field
			// separator inside a patient. The comma between two patient objects follows a brace,
			// not a quote, so it survives.
			json = json.Replace("\",", ";");
			// Handles a comma after an unquoted value such as a number, but only when the next key
			// begins with patient. For example, databaseid:7,"patientid" becomes
			// databaseid:7;"patientid".
			json = json.Replace(",\"patient", ";\"patient");
			// Once every quote is gone, the prefixes tested below are written without quotes.
			json = json.Replace("\"", "");
			
			// The prefix tests are exact, so whitespace after the opening brace or around a colon
			// matches none of them, and the method returns false.
			if (json.StartsWith("{patients:[]"))
			{
				return true;
			}
			else if (json.StartsWith("{error"))
			{
				// Error reply: braces are dropped and the text is split at the first colon, so an
				// error text containing colons stays whole. {"error":"Not found"} becomes
				// {error:Not found}, and error is set to not found, since the value is lowercased
				// too.
				string cleanjson = json.Replace("{", "").Replace("}", "");
				string[] errorparts = cleanjson.Split(new Char[]{':'}, 2);
				if (errorparts != null && errorparts.Length == 2)
				{
					string key = errorparts[0].Trim().ToLower();
					string value = errorparts[1].Trim().ToLower();
					if (key == "error")
					{
						this.error = value;
					}
				}
			}
			else if (json.StartsWith("{patients:[{"))
			{
				// Example: {"patients":[{"databaseid":7,"patientid":"P1","lastname":"Doe"}]} has
				// by now become {patients:[{databaseid:7;patientid:P1;lastname:Doe}]}. parts[1]
				// without "]}" is {databaseid:7;patientid:P1;lastname:Doe}, and splitting that on
				// } yields the patient text plus an empty string.
				string[] parts = json.Split(new Char[]{'['});
				string[] patientlist = parts[1].Replace("]}", "").Split(new Char[]{'}'});
				if (patientlist != null && patientlist.Length > 0)
				{
					for (int i = 0; i < patientlist.Length; i ++)
					{
						// Skips the empty piece left after the last closing brace.
						if (!string.IsNullOrEmpty (patientlist [i]))
						{
							// Every piece after the first begins with ",{" from the "},{" between
							// objects. Removing the brace and the leading comma leaves fields such
							// as databaseid:7;patientid:P1.
							string commafix = patientlist [i].Replace ("{", "").TrimStart (',');
							string[] fields = commafix.Split (new Char[]{ ';' });
							if (fields != null && fields.Length > 0)
							{
								WSPatient patient = new WSPatient ();
								for (int j = 0; j < fields.Length; j++)
								{
									// Splits at the first colon only, so a value such as a time
									// keeps its colons.
									string[] items = fields [j].Split (new Char[]{ ':' }, 2);
									if (items != null && items.Length == 2)
									{
										string key = items [0].Trim ().ToLower ();
										string value = items [1].Trim ();
										if (key == "databaseid")
										{
											// Convert.ToInt32 throws FormatException on
											// non-numeric text. The exception leaves this method,
											// and any patients already added stay in Patients.
											patient.PatientDBID = Convert.ToInt32 (value);
										} else if (key == "patientid")
										{
											patient.PatientID = value;
										} else if (key == "otherid")
										{
											patient.OtherID = value;
										} else if (key == "lastname")
										{
											patient.LastName = value;
										} else if (key == "firstname")
										{
											patient.FirstName = value;
										} else if (key == "sex")
										{
											patient.Sex = value;
										} else if (key == "birthdate")
										{
											patient.DateOfBirth = value;
										} else if (key == "address1")
										{
											patient.Address1 = value;
										} else if (key == "address2")
										{
											patient.Address2 = value;
										} else if (key == "city")
										{
											patient.City = value;
										} else if (key == "state")
										{
											patient.State = value;
										} else if (key == "country")
										{
											patient.Country = value;
										} else if (key == "zipcode")
										{
											patient.ZipCode = value;
										} else if (key == "phonenumber")
										{
											patient.PhoneNumber = value;
										} else if (key == "email")
										{
											patient.Email = value;
										} else if (key == "alerts")
										{
											patient.Alerts = value;
										} else if (key == "allergies")
										{
											patient.Allergies = value;
										} else if (key == "institution")
										{
											patient.Institution = value;
										} else if (key == "bloodtype")
										{
											patient.BloodType = value;
										} else if (key == "bloodrh")
										{
											patient.RhType = value;
										} else if (key == "height")
										{
											patient.Height = value;
										} else if (key == "weight")
										{
											patient.Weight = value;
										} else if (key == "ssn")
										{
											patient.SSN = value;
										}
									}
								}
								this.Patients.Add (patient);
							}
						}
					}
					// Reached whenever the list branch runs, because Split always returns at least
					// one piece.
					Result = true;
				}
			}

			return Result;
		}
	}	

		/// <summary>
		/// Request for the physician list, with no payload beyond the endpoints and the transaction
		/// id.
		/// </summary>
		[Serializable]
	public class WebServiceListPhysiciansReq : BaseMessage<WebServiceListPhysiciansReq>
    {
        public string TransactionID;
		
		public WebServiceListPhysiciansReq()
		{
			this.CommandId = DraneRenRemoteCmd.WebServiceListPhysiciansReqCmd;
			this.SourceEndpoint = ApplicationEndpoint.Unknown;
			this.DestinationEndpoint = ApplicationEndpoint.Unknown;
			this.TransactionID = "";
		}

        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            this.TransactionID = ID;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }
		
        public override byte[] GetTransportByteStream() {
			return this.GetByteStream (this);
		}
	}
	
	/// <summary>
	/// Reply listing physicians, parsed from the service JSON into Physicians. Like the patient
	/// reply, InitFromJSON appends to the list without clearing it.
	/// </summary>
	[Serializable]
	public class WebServiceListPhysiciansResp : BaseMessage<WebServiceListPhysiciansResp>
    {
        public string TransactionID;
        public ErrorReportEnum ErrorReport;
		public List<WSPhysician> Physicians;
		public string error;
		public string JSON;
		
		public WebServiceListPhysiciansResp()
		{
			this.CommandId = DraneRenRemoteCmd.WebServiceListPhysiciansRespCmd;
			this.SourceEndpoint = ApplicationEndpoint.Unknown;
			this.DestinationEndpoint = ApplicationEndpoint.Unknown;
			this.TransactionID = "";
			this.Physicians = new List<WSPhysician>();
			this.error = "";
			this.JSON = "";
			this.ErrorReport = ErrorReportEnum.None;
		}

        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            this.TransactionID = ID;
        }

        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            List<WSPhysician> physicians, string err, string json)
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.Physicians = physicians;
			this.error = err;
			this.JSON = json;
        }

        public override void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
            ErrorReportEnum errorReport)
        {
            base.Init(sourceEndpoint, destinationEndpoint, errorReport);
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
            this.ErrorReport = errorReport;
        }

        public override byte[] GetTransportByteStream() {
			return this.GetByteStream (this);
		}

		/// <summary>
		/// Uses the same three-shape parse as WebServiceListPatientsResp. Here, though, field
		/// separators come from MarkFieldBoundaries, and each physician's fields are split on
		/// newline characters instead of semicolons. Braces are kept until the array has been cut
		/// into objects.
		/// </summary>
		public override bool InitFromJSON(string json)
		{
			base.InitFromJSON(json);
			bool Result = false;
			this.JSON = json;
					
			json = MarkFieldBoundaries(json);
			json = json.Replace("\"", "");
			
			if (json.StartsWith("{physicians:[]"))
			{
				return true;
			}
			else if (json.StartsWith("{error"))
			{
				// Error reply handling matches the patient reply: braces are dropped, the text is
				// split at the first colon, and both key and value are lowercased.
				string cleanjson = json.Replace("{", "").Replace("}", "");
				string[] errorparts = cleanjson.Split(new Char[]{':'}, 2);
				if (errorparts != null && errorparts.Length == 2)
				{
					string key = errorparts[0].Trim().ToLower();
					string value = errorparts[1].Trim().ToLower();
					if (key == "error")
					{
						this.error = value;
					}
				}
			}
			else if (json.StartsWith("{physicians:[{"))
			{
				string[] parts = json.Split(new Char[]{'['});
				string[] physicianlist = parts[1].Replace("]}", "").Split(new Char[]{'}'});
				if (physicianlist != null && physicianlist.Length > 0)
				{
					for (int i = 0; i < physicianlist.Length; i ++)
					{
						if (!string.IsNullOrEmpty (physicianlist [i]))
						{
							string commafix = physicianlist [i].Replace ("{", "").TrimStart (',');
							// Fields within one physician are separated only where the output of
							// MarkFieldBoundaries has a newline.
							string[] fields = commafix.Split (new Char[]{ '\n' });
							if (fields != null && fields.Length > 0)
							{
								WSPhysician physician = new WSPhysician ();
								for (int j = 0; j < fields.Length; j++)
								{
									string[] items = fields [j].Split (new Char[]{ ':' }, 2);
									if (items != null && items.Length == 2)
									{
										string key = items [0].Trim ().ToLower ();
										string value = items [1].Trim ();
										if (key == "physiciandbid")
										{
											// Convert.ToInt32 throws FormatException on
											// non-numeric text, which ends the parse. Physicians
											// already added stay in the list.
											physician.PhysicianDBID = Convert.ToInt32 (value);
										} else if (key == "physicianid")
										{
											physician.PhysicianID = value;
										} else if (key == "fullname")
										{
											physician.FullName = value;
										} else if (key == "address1")
										{
											physician.Address1 = value;
										} else if (key == "address2")
										{
											physician.Address2 = value;
										} else if (key == "city")
										{
											physician.City = value;
										} else if (key == "state")
										{
											physician.State = value;
										} else if (key == "country")
										{
											physician.Country = value;
										} else if (key == "zipcode")
										{
											physician.ZipCode = value;
										} else if (key == "phonenumber")
										{
											physician.PhoneNumber = value;
										} else if (key == "email")
										{
											physician.Email = value;
										} else if (key == "specialties")
										{
											physician.Specialties = value;
										} else if (key == "viewallpatients")
										{
											physician.ViewAllPatients = Convert.ToBoolean(value);
										}
									}
								}
								this.Physicians.Add (physician);
							}
						}
					}
					Result = true;
				}
			}

			return Result;
		}
	}

	/// <summary>
	/// User login request. It can produce its body with GetJSON and rebuild itself from such JSON
	/// with InitFromJSON.
	/// </summary>
	[Serializable]
	public class WebServiceLoginReq : BaseMessage<WebServiceLoginReq>
    {
        public string TransactionID;
		public string Institution;
		public string DraneRenAET;
		public string UserName;
		public string Password;
		public int ProductId;
		public string ApplicationId;
		public string IpAddress;
		public string MachineId;
		public string LicenseKey;
        public string MACAddress;

		public WebServiceLoginReq()
		{
			this.CommandId = DraneRenRemoteCmd.WebServiceLoginReqCmd;
			this.SourceEndpoint = ApplicationEndpoint.Unknown;
			this.DestinationEndpoint = ApplicationEndpoint.Unknown;
			this.TransactionID = "";
			this.Institution = "";
			this.DraneRenAET = "";
			this.UserName = "";
			this.Password = "";
			// The -1 default is kept unless Init or a productid key supplies a value.
			this.ProductId = -1;
			this.ApplicationId = "";
			this.IpAddress = "";
			this.MachineId = "";
			this.LicenseKey = "";
            this.MACAddress = "";
		}

        public override void SetTransactionID(string ID)
        {
            base.SetTransactionID(ID);
            this.TransactionID = ID;
        }

        /// <summary>
        /// institution and aet are optional and default to empty strings. They are stored here, but
        /// GetJSON does not write them.
        /// </summary>
        public void Init(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
        	string userName, string password, int productId, string applicatonId, string ipAddress, string machineId,
        	string licenseKey, string macAddress, string institution = "", string aet = "")
        {
            this.SourceEndpoint = sourceEndpoint;
            this.DestinationEndpoint = destinationEndpoint;
			this.Institution = institution;
			this.DraneRenAET = aet;
            this.UserName = userName;
            this.Password = password;
			this.ProductId = productId;
			this.ApplicationId = applicatonId;
            this.IpAddress = ipAddress;
			this.MachineId = machineId;
			this.LicenseKey = licenseKey;
			this.MACAddress = macAddress;
            this.StatusResultId = DraneRenRemoteCmdResult.NoStatus;
        }

        public override byte[] GetTransportByteStream() {
			return this.GetByteStream (this);
		}

		/// <summary>
		/// Each key written here is one that InitFromJSON recognises once lowercased, for example
		/// Username becomes username and ProductID becomes productid. A round trip therefore
		/// reaches all eight of these fields, but not Institution, DraneRenAET or TransactionID.
		/// </summary>
		public string GetJSON()
		{
			string s = "{\"Username\":\"" + JsonEscape(this.UserName) + "\",\"Password\":\"" + JsonEscape(this.Password) + "\",\"ProductID\":\"" + this.ProductId.ToString() + 
				"\",\"MachineID\":\"" + JsonEscape(this.MachineId) + "\",\"IPAddress\":\"" + JsonEscape(this.IpAddress) + "\",\"MACAddress\":\"" + 
				JsonEscape(this.MACAddress) + "\",\"LicenseKey\":\"" + JsonEscape(this.LicenseKey) + "\",\"ApplicationID\":\"" + JsonEscape(this.ApplicationId) + "\"}";

			return s;
		}

		/// <summary>
		/// Unlike the response parsers, this one keeps quotes until each value is isolated, and it
		/// copes with commas and escaped quotes inside values.
		/// </summary>
		public override bool InitFromJSON(string json)
		{
			base.InitFromJSON(json);
			bool Result = false;
			// StatusResultId is set to Fail here and is not changed later in this method, whatever
			// the parse result.
			this.StatusResultId = DraneRenRemoteCmdResult.Fail;
						
			json = json.Trim();
			// TrimStart and TrimEnd remove every leading or trailing brace, not just one.
			json = json.TrimStart('{');
			json = json.TrimEnd('}');
			
			// split on the commas outside the quoted values
			string[] fields = Regex.Split(json, ",(?=(?:(?:[^\"\\\\]|\\\\.)*\"(?:[^\"\\\\]|\\\\.)*\")*(?:[^\"\\\\]|\\\\.)*$)");
			// The lookahead accepts a comma only when an even number of unescaped quotes follows
			// it up to the end of the text. In "Password":"a,b","ProductID":"3", the comma inside
			// a,b has five quotes after it and is kept, while the comma after "a,b" has four and
			// causes a split. Regex.Split never returns null or an empty array, so Result always
			// ends up true.
			if (fields != null && fields.Length > 0)
			{
				for (int i = 0; i < fields.Length; i ++)
				{
					string[] items = fields[i].Split(new Char[]{':'}, 2);
					if (items != null && items.Length == 2)
					{
						// The key is trimmed, has its surrounding double quotes removed and is
						// lowercased, so "Username" matches username.
						string key = items[0].Trim().Trim('"').ToLower();
						// Removes one pair of surrounding quotes and then applies Regex.Unescape
						// to turn escape sequences such as \" back into plain characters. A bare
						// value without quotes, such as a number, only goes through the
						// unescaping.
						string value = Regex.Unescape(Regex.Replace(items[1].Trim(), "^\"(.*)\"$", "$1"));
						if (key == "username")
						{
							this.UserName = value;
						}
						else if (key == "password")
						{
							this.Password = value;
						}
						else if (key == "productid")
						{
							// GetJSON writes ProductID as a quoted string. The quotes are already
							// gone here, so "3" converts to 3, while non-numeric text makes
							// Convert.ToInt32 throw FormatException.
							this.ProductId = Convert.ToInt32(value);
						}
						else if (key == "machineid")
						{
							this.MachineId = value;
						}
						else if (key == "ipaddress")
						{
							this.IpAddress = value;
						}
						else if (key == "macaddress")
						{
							this.MACAddress = value;
						}
						else if (key == "licensekey")
						{
							this.LicenseKey = value;
						}
						else if (key == "applicationid")
						{
							this.ApplicationId = value;
						}
					}
				}
				Result = true;
			}

			return Result;
		}
	}

}
