/*
 * Sets up a direct or relayed UDP path between two peers over one bound socket, using a separate
 * signalling channel (the sendRemoteMethod delegates) to exchange connection messages. The calling
 * side runs EstablishUdpConnection, which learns its public address from a STUN-style server when
 * needed and sends a UdpConnectionReq. The answering side runs Respond2UdpConnReq, which replies
 * with a UdpConnectionResp, then punches a hole and waits for the "GM Udp connected" datagram. The
 * caller then runs Respond2UdpConnResp, which picks the peer endpoint (or the TURN relay) and
 * sends that datagram until UdpIsConnected(true) stops it. For TURN, both sides first register the
 * shared _conferenceId with the relay through ConnectToTURNServer, and the public address fields,
 * TURNserver and _conferenceId persist on the instance between these calls.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace ZalsaNex
{
    public class UdpUtils : IDisposable
    {
        /// <summary>
        /// The callee listens for this many seconds, while the caller sends for HOLE_PUNCH_SECONDS
        /// + 3, i.e. 10 seconds, so the caller's sends outlast the callee's window.
        /// </summary>
        private const int HOLE_PUNCH_SECONDS = 7;
        
        /// <summary>
        /// These zero groups replace the first three GUID groups in GetConvertableGuid, leaving
        /// only the last 8 random bytes.
        /// </summary>
        private const string GUID_SEC0 = "00000000";
        private const string GUID_SEC1 = "0000";
        private const string GUID_SEC2 = "0000";

        private string _localIP;
        /// <summary>
        /// Advertised as the private port in requests and responses, and also as the public port
        /// when no STUN result exists.
        /// </summary>
        public int _localUdpPort;

        public Socket _udpSocket;
        /// <summary>
        /// Target of CallerEstablishUDPConnection, set in Respond2UdpConnResp to either the peer's
        /// endpoint or the TURN relay.
        /// </summary>
        public IPEndPoint _udpDestinationEndPoint;

        /// <summary>
        /// True only after a well-formed server reply; reset at the start of every
        /// GetPublicIpAndPort call.
        /// </summary>
        private bool _isPublicIP_PortValid;
        /// <summary>
        /// Empty means unknown, and the connect methods then fall back to the local IP and port.
        /// The value is kept across calls, so a later call reuses an earlier result.
        /// </summary>
        private string _publicIP;
        private int _publicUdpPort;
        /// <summary>
        /// Set true only through UdpIsConnected; CallerEstablishUDPConnection polls it to know when
        /// to stop sending.
        /// </summary>
        private bool _isConnected;

        /// <summary>
        /// Relay endpoint resolved by the caller in EstablishUdpConnection for TURN, null
        /// otherwise; Respond2UdpConnResp needs it to reach the relay.
        /// </summary>
        private IPEndPoint TURNserver;
        private DecimalGuidConverter _converter;
        /// <summary>
        /// Shared TURN session key: generated by the caller, copied from the request by the callee,
        /// and 0 for P2P.
        /// </summary>
        public decimal _conferenceId;

        /// <summary>
        /// Written little-endian as the first four bytes of every TURN link request.
        /// </summary>
        int GM_TURN_LINK_CODE = 0xDEAF;

        private Action<String> _logMethod;

        /// <summary>
        /// Binds immediately, so an unparsable localIP or a port already in use throws from the
        /// constructor; port 0 lets the OS choose.
        /// </summary>
        public UdpUtils(Action<String> logMethod, string localIP, int port = 0)
        {
            _logMethod = logMethod;

            _localIP = localIP;
            _publicIP = "";
            _publicUdpPort = 0;

            _isPublicIP_PortValid = false;
            _udpDestinationEndPoint = null;
            _isConnected = false;

            _udpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            IPAddress ip = IPAddress.Parse(_localIP);
            _udpSocket.Bind(new IPEndPoint(ip, port));

            // Read back after Bind because a requested port of 0 only gets its real value once the
            // OS assigns it.
            _localUdpPort = GetPortFromEndPoint(_udpSocket.LocalEndPoint);
        }

        /// <summary>
        /// Guid and Decimal share the same 16 bytes, so writing one field and reading the other
        /// reinterprets the bits without any arithmetic.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private struct DecimalGuidConverter
        {
            [FieldOffset(0)]
            public Guid Guid;
            [FieldOffset(0)]
            public Decimal Decimal;
        }

        /// <summary>
        /// Any logger exception is swallowed so logging never interrupts the network flow; a null
        /// logger or null message is ignored.
        /// </summary>
        private void SendToLog(string msg)
        {
            try
            {
                if (_logMethod != null && msg != null)
                {
                    _logMethod.Invoke(msg);
                }
            }
            catch { }
        }

        public bool IsPublicIPAndPortValid()
        {
            return _isPublicIP_PortValid;
        }

        /// <summary>
        /// Closes the socket through Dispose if the owner never disposed the object.
        /// </summary>
        ~UdpUtils()
        {
            Dispose();
        }

        /// <summary>
        /// Closes the bound socket and suppresses the finalizer, which would otherwise call this
        /// again.
        /// </summary>
        public void Dispose()
        {
            if (_udpSocket != null)
            {
                _udpSocket.Close();
            }
            GC.SuppressFinalize(this);
        }

        private int GetPortFromEndPoint(EndPoint ep)
        {
            int port = 0;

            try
            {
                if (ep != null)
                {
                    string localEndPoint = ep.ToString();
                    var endpoint = localEndPoint.Split(':');

                    port = Convert.ToInt32(endpoint[1]);
                }
            }
            catch
            {
                port = 0;
            }

            return port;
        }

        private bool GetPublicIpAndPort(string stunSvr, int stunSvrPort)
        {
            bool ret = false;

            string methodParams = String.Format("UdpUtils.GetPublicIpAndPort() - entered. stunSvr: {0}, stunSvrPort: {1}", stunSvr, stunSvrPort.ToString());
            SendToLog(methodParams);

            _isPublicIP_PortValid = false;
            try
            {
                if (_udpSocket != null)
                {
                    IPAddress sendAddress;
                    // Literal addresses are used directly; names go through DNS and the first
                    // returned address is taken.
                    if (isIpAddress(stunSvr))
                    {
                        sendAddress = IPAddress.Parse(stunSvr);
                    }
                    else
                    {
                        IPAddress[] IPs = Dns.GetHostAddresses(stunSvr);
                        sendAddress = IPs[0];
                    }

                    IPEndPoint ip_end_point = new IPEndPoint(sendAddress.Address, stunSvrPort);

                    byte[] sendBytes = Encoding.ASCII.GetBytes("msg");

                    // This outgoing datagram is what gives the server a source address to report
                    // back.
                    _udpSocket.SendTo(sendBytes, ip_end_point);

                    byte[] sharedBytes = new byte[100];
                    // The 2-second limit is temporary, so later blocking receives keep the
                    // socket's previous timeout.
                    int oldTimeOut = _udpSocket.ReceiveTimeout;
                    _udpSocket.ReceiveTimeout = 2000;
                    int byte_count = _udpSocket.Receive(sharedBytes);
                    _udpSocket.ReceiveTimeout = oldTimeOut;

                    string myData = "";
                    if (byte_count > 0)
                    {
                        myData = Encoding.ASCII.GetString(sharedBytes, 0, byte_count);
                    }
                    if (myData != null && myData != "")
                    {
                        var pubIpPort = myData.Split(':');
                        // Any reply that does not split into exactly two parts, such as IPv6 text,
                        // leaves the result false.
                        if (pubIpPort.Length == 2)
                        {
                            _publicIP = pubIpPort[0];
                            _publicUdpPort = Convert.ToInt32(pubIpPort[1]);

                            _isPublicIP_PortValid = true;

                            methodParams = String.Format("UdpUtils.GetPublicIpAndPort() - _publicIP: {0}; _publicUdpPort: {1}", _publicIP, _publicUdpPort.ToString());
                            SendToLog(methodParams);

                            ret = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ret = false;
                _publicIP = "";
                _publicUdpPort = 0;
                _isPublicIP_PortValid = false;

                SendToLog("UdpUtils.GetPublicIpAndPort() - exception: " + e.Message);
            }

            SendToLog("UdpUtils.GetPublicIpAndPort() - exiting. gotIpPort: " + ret.ToString());
            return ret;
        }

        /// <summary>
        /// Returns true for any IPv4 or IPv6 literal; host names and other text return false, so
        /// callers resolve them through DNS.
        /// </summary>
        private bool isIpAddress(string addr)
        {
            bool ret = false;
            IPAddress ip;

            if (IPAddress.TryParse(addr, out ip))
            {
                switch (ip.AddressFamily)
                {
                    case System.Net.Sockets.AddressFamily.InterNetwork:
                        // we have IPv4
                        ret = true;
                        break;
                    case System.Net.Sockets.AddressFamily.InterNetworkV6:
                        // we have IPv6
                        ret = true;
                        break;
                    default:
                        ret = false;
                        break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds a TURN session id from a fresh GUID with its first three groups zeroed, so only
        /// the last 8 random bytes vary between ids.
        /// </summary>
        private decimal GetUniqueConferenceId()
        {
            return GuidToDecimal(GetConvertableGuid());
        }

        private Guid GetConvertableGuid()
        {
            Guid myGuid = System.Guid.NewGuid();

            //fix the first sections to all 0s
            string guidString = myGuid.ToString();
            string[] guidParts = guidString.Split('-');
            // Groups 3 and 4 of the text form are the last 8 bytes of the GUID; they keep their
            // random hex digits.
            string newGuid = string.Format("{0}-{1}-{2}-{3}-{4}", GUID_SEC0, GUID_SEC1, GUID_SEC2, guidParts[3], guidParts[4]);
            return new Guid(newGuid);
        }

        /// <summary>
        /// Writes the GUID into the overlay and reads the same 16 bytes back as a decimal. Because
        /// the first 8 bytes are zero, the decimal's sign/scale word and high 32 bits are zero, so
        /// the result is a non-negative whole number taken from the remaining 64 bits.
        /// </summary>
        private decimal GuidToDecimal(Guid guid)
        {
            _converter.Guid = guid;
            return _converter.Decimal;
        }

        /// <summary>
        /// Signalling callbacks: SendToRemoteDelegate carries an XML payload to the peer outside
        /// this socket, and the success and failure delegates report how Respond2UdpConnReq and
        /// Respond2UdpConnResp ended.
        /// </summary>
        public delegate void SendToRemoteDelegate(byte[] byData);
        public delegate void OnSuccessDelegate(UdpConnectionType connectionType);
        public delegate void OnFailureDelegate(string errorMsg);        

        /// <summary>
        /// Caller side, first step: resolves our reachable address, then sends a UdpConnectionReq
        /// over the signalling channel. Returns true once the request is sent, not once the UDP
        /// path works; the path is completed in Respond2UdpConnResp. pIP and pPort stay "" and -1
        /// unless an address was obtained.
        /// </summary>
        public bool EstablishUdpConnection(ApplicationEndpoint sourceEndpoint, ApplicationEndpoint destinationEndpoint,
                                            string stunSvr, int stunSvrPort,
                                            SendToRemoteDelegate sendRemoteMethod, UdpConnectionType connectionType, 
                                            bool bypassSTUNServer, out string pIP, out int pPort)
        {
            pIP = "";
            pPort = -1;

            bool ret = false;

            string methodParams = String.Format("UdpUtils.EstablishUdpConnection() - entered. connectionType: {0}, bypassSTUNServer: {1}", connectionType.ToString(), bypassSTUNServer.ToString());
            SendToLog(methodParams);

            try
            {
                bool gotPublicIpPort = false;
                //Part 1: Get public IP and Port
                
                //stun server gets bypassed for ConferenceOnly, static ip:port configs, turn server or if bypass flag is turned on
                if (connectionType == UdpConnectionType.P2P && !bypassSTUNServer)
                {
                    gotPublicIpPort = GetPublicIpAndPort(stunSvr, stunSvrPort);                    
                }
                else
                {
                    gotPublicIpPort = true;
                }

                if (gotPublicIpPort)
                {
                    // With no server result, the request advertises the local endpoint as both its
                    // public and private address.
                    if (_publicIP == "")
                    {
                        //Typically the IP of last resort
                        _publicIP = _localIP;
                        _publicUdpPort = _localUdpPort;
                    }
                    
                    pIP = _publicIP;
                    pPort = _publicUdpPort;
                    
                    if (_publicIP != "")
                    {
                        //Part 2: Send Remote Connect Request
                        if (connectionType == UdpConnectionType.Turn)
                        {
                            // The caller creates the session id and keeps the relay endpoint so
                            // that Respond2UdpConnResp can register on the same conference later;
                            // for TURN, stunSvr and stunSvrPort name the relay.
                            _conferenceId = GetUniqueConferenceId();
                            try
                            {
                                IPAddress serverAddress;
                                if (isIpAddress(stunSvr))
                                {
                                    serverAddress = IPAddress.Parse(stunSvr);
                                }
                                else
                                {
                                    IPAddress[] IPs = Dns.GetHostAddresses(stunSvr);
                                    serverAddress = IPs[0];
                                }
                                TURNserver = new IPEndPoint(serverAddress, stunSvrPort);
                            }
                            catch
                            {
                                TURNserver = null;
                                // A relay that cannot be resolved aborts before any request is
                                // sent.
                                return false;
                            }
                        }
                        else
                        {
                            // P2P carries id 0 and no relay.
                            _conferenceId = 0;
                            TURNserver = null;
                        }

                        SendToLog("UdpUtils.EstablishUdpConnection() - sendingUdpConnectionReq");
                        
                        string msg = String.Format("\t_publicIP: {0}, _publicUdpPort: {1}, _localIP: {2}, _localUdpPort: {3}, stunSvr: {4}, stunSvrPort: {5}, connectionType: {6}, _conferenceId: {7}", _publicIP, _publicUdpPort.ToString(), _localIP, _localUdpPort.ToString(), stunSvr, stunSvrPort.ToString(), connectionType.ToString(), _conferenceId.ToString());
                        SendToLog(msg);

                        UdpConnectionReq ucReq = new UdpConnectionReq();
                        // The request carries both our public and private endpoints, so the callee
                        // can choose between them with its same-network rule.
                        ucReq.Init(sourceEndpoint, destinationEndpoint, _publicIP, _publicUdpPort, _localIP, _localUdpPort, false, 
                                    UdpChannelType.GMChatUdp, stunSvr, stunSvrPort, connectionType, _conferenceId, bypassSTUNServer);                        

                        byte[] payLoad = ucReq.GetXml();
                        sendRemoteMethod(payLoad);

                        ret = true;
                    }
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <param name="pIP">public ip</param>
        /// <param name="pPort">public port</param>
        public void Respond2UdpConnReq(UdpConnectionReq ucReq, string stunSvr, int stunSvrPort, 
                                        SendToRemoteDelegate sendRemoteMethod, OnSuccessDelegate OnSuccess, OnFailureDelegate OnFailue, 
                                        bool bypassSTUNServer, out string pIP, out int pPort)
        {
            // Callee side of the handshake: gets our address, answers with a UdpConnectionResp,
            // then waits for the caller's "GM Udp connected" datagram, directly for P2P or through
            // the relay named in the request otherwise. Outcomes are reported through OnSuccess or
            // OnFailue. On a handled failure, a UdpConnectionEstabMsg with false is also sent so
            // the caller learns of it, but not when an exception reaches the outer catch.
            pIP = "";
            pPort = -1;
            
            SendToLog("UdpUtils.Respond2UdpConnReq() - entered");

            try
            {
                if (ucReq != null && _udpSocket != null)
                {
                    // Clears any earlier connection state on the socket before it is reused for
                    // this request.
                    DisconnectUdpConnection();

                    bool gotPublicIpPort = false;

                    //Respond to remote request with our public IP and Port                    
                    bool bypass = false;
                    // If the request names a server, the request's bypass flag wins; with no
                    // server named, the local bypassSTUNServer parameter decides.
                    if (ucReq._serverUrl != null && ucReq._serverUrl != "")
                    {
                        //block bypass passed in parameter if received new stun or turn server from the caller 
                        bypass = ucReq._bypassSTUNServer;
                    }
                    else
                    {
                        bypass = bypassSTUNServer;
                    }
                    SendToLog("UdpUtils.Respond2UdpConnReq() - bypass: " + bypass.ToString());               
                    
                    //stun server gets bypassed for ConferenceOnly, static ip:port configs, turn server or if bypass flag is turned on
                    if (ucReq._connectionType == UdpConnectionType.P2P && !bypass)
                    {
                        string svr = stunSvr;
                        int svrPort = stunSvrPort;
                        // The request's server overrides the local one only when both a URL and a
                        // positive port are present; for example, port 0 keeps the local stunSvr.
                        if (ucReq._serverUrl != null && ucReq._serverUrl != "" && ucReq._serverPort > 0)
                        {
                            //use what the sender says
                            svr = ucReq._serverUrl;
                            svrPort = ucReq._serverPort;
                        }
                        gotPublicIpPort = GetPublicIpAndPort(svr, svrPort);
                    }
                    else
                    {
                        gotPublicIpPort = true;
                    }

                    if (gotPublicIpPort)
                    {
                        // Same local fallback as EstablishUdpConnection, so the response then
                        // advertises the local endpoint.
                        if (_publicIP == "")
                        {
                            //Typically the IP of last resort
                            _publicIP = _localIP;
                            _publicUdpPort = _localUdpPort;
                        }
                        pIP = _publicIP;
                        pPort = _publicUdpPort;

                        string msg = String.Format("UdpUtils.Respond2UdpConnReq() - _connectionType: {0}, _publicIP: {1}; _publicUdpPort: {2}; stunSvr: {3}; stunPort: {4}", 
                                                        ucReq._connectionType.ToString(), _publicIP, _publicUdpPort.ToString(), ucReq._serverUrl, ucReq._serverPort.ToString());
                        SendToLog(msg);

                        if (_publicIP != "")
                        {
                            //We got our ip, now send response to caller
                            UdpConnectionResp ucResp = new UdpConnectionResp();
                            ucResp.Init(ucReq.DestinationEndpoint, ucReq.SourceEndpoint, DraneRenRemoteCmdResult.Success, _publicIP, _publicUdpPort, _localIP, _localUdpPort, UdpChannelType.GMChatUdp, ucReq._connectionType);
                            byte[] payLoad = ucResp.GetXml();
                            sendRemoteMethod(payLoad);

                            IPAddress destinationAdress = null;
                            IPEndPoint destinationEP = null;
                            bool punchHole = false;
                            // Different public IPs are treated as separate networks, so the peer's
                            // public endpoint is used; equal public IPs mean a shared NAT, so the
                            // peer's private endpoint is used instead.
                            if (ucReq._publicIp != _publicIP)
                            {
                                punchHole = true;
                                destinationAdress = System.Net.IPAddress.Parse(ucReq._publicIp);
                                destinationEP = new IPEndPoint(destinationAdress, ucReq._publicPort);
                            }
                            else
                            {
                                destinationAdress = System.Net.IPAddress.Parse(ucReq._privateIp);
                                destinationEP = new IPEndPoint(destinationAdress, ucReq._privatePort);
                            }

                            // Hole punching is on for P2P whichever endpoint was chosen; the TURN
                            // path below passes false instead.
                            punchHole = true;

                            //three steps
                            //1. Hole punch
                            //2. Establish TURN link
                            //3. ping and pong 
                            
                            string errMsg = "";
                            bool connected = false;
                            if (ucReq._connectionType == UdpConnectionType.P2P)
                            {
                                connected = CalleeEstablishUDPConnection(ucReq, punchHole, sendRemoteMethod, destinationEP, out errMsg);
                            }
                            else
                            {
                                // For TURN, the relay comes from the request's server URL and
                                // port, not from the local stunSvr.
                                IPAddress turnAddr;
                                if (isIpAddress(ucReq._serverUrl))
                                {
                                    turnAddr = IPAddress.Parse(ucReq._serverUrl);
                                }
                                else
                                {
                                    IPAddress[] IPs = Dns.GetHostAddresses(ucReq._serverUrl);
                                    turnAddr = IPs[0];
                                }

                                IPEndPoint turnEP = new IPEndPoint(turnAddr, ucReq._serverPort);
                                
                                msg = String.Format("UdpUtils.Respond2UdpConnReq() - _serverUrl: {0}, turnAddr: {1}", ucReq._serverUrl, turnEP.Address.ToString());
                                SendToLog(msg);
                                
                                // Adopts the caller's id so both sides register the same
                                // conference at the relay.
                                _conferenceId = ucReq._conferenceId;

                                //connect step 2 Establish TURN link
                                if (ConnectToTURNServer(turnEP.Address.ToString(), ucReq._serverPort, _conferenceId))
                                {
                                    // Once the relay is linked, the callee only listens without
                                    // punching, because the caller sends its datagram to the
                                    // relay.
                                    connected = CalleeEstablishUDPConnection(ucReq, false, sendRemoteMethod, destinationEP, out errMsg);                                    
                                }
                                else
                                {
                                    errMsg = "Not connected to the TURN!!!!";
                                }
                            }

                            if (connected)
                            {
                                OnSuccess(ucReq._connectionType);
                            }
                            else
                            {
                                SendToLog("UdpUtils.Respond2UdpConnReq() - failed to establish udp connection, sending UdpConnectionEstabMsg(connectionEstablished = false)");
                    
                                // Tells the caller the attempt failed so it does not wait for a
                                // success message.
                                UdpConnectionEstabMsg ucEstabMsg = new UdpConnectionEstabMsg();
                                ucEstabMsg.Init(ucReq.DestinationEndpoint, ucReq.SourceEndpoint, false, ucReq._udpChannelType);
                                payLoad = ucEstabMsg.GetXml();
                                sendRemoteMethod(payLoad);

                                OnFailue(errMsg);
                            }                        
                        }                    
                    }
                    else
                    {
                        SendToLog("UdpUtils.Respond2UdpConnReq() - failed to get public ip and port, sending UdpConnectionEstabMsg(connectionEstablished = false)");
                                
                        UdpConnectionEstabMsg ucEstabMsg = new UdpConnectionEstabMsg();
                        ucEstabMsg.Init(ucReq.DestinationEndpoint, ucReq.SourceEndpoint, false, ucReq._udpChannelType);
                        byte[] payLoad = ucEstabMsg.GetXml();
                        sendRemoteMethod(payLoad);

                        OnFailue("Failed to get public ip and port");
                    }
                }
            }
            catch
            {
                // An exception, such as an unparsable peer IP or a failed DNS lookup, reports
                // failure without sending a UdpConnectionEstabMsg.
                OnFailue("Error responding to UDP connection");
            }
        }

        /// <summary>
        /// Writes value little-endian into the 4 bytes at arrOffset; for example, 5 at offset 4
        /// puts bytes 05 00 00 00 at positions 4 to 7. A null or too-short array throws
        /// IndexOutOfRangeException before anything is written.
        /// </summary>
        private void InsertIntInByteArr(byte[] bArr, int value, int arrOffset)
        {
            if (bArr == null || bArr.Length < (arrOffset + 4))
            {
                throw new IndexOutOfRangeException("Byte array range exceeded");
            }
            try
            {
                bArr[arrOffset] = (byte)(value & 0xff);
                bArr[arrOffset + 1] = (byte)((value & 0xff00) >> 8);
                bArr[arrOffset + 2] = (byte)((value & 0xff0000) >> 16);
                bArr[arrOffset + 3] = (byte)((value & 0xff000000L) >> 24);
            }
            catch
            {
                throw new AccessViolationException("Invalid access to byte array");
            }
        }
        
        /// <summary>
        /// Registers this socket with the relay under conferenceId. The packet is a 4-byte code, a
        /// 4-byte length, then the id as ASCII digits; for example, id 123 gives "123" and an
        /// 11-byte packet with length field 3. It sends up to 10 times, each followed by a 100 ms
        /// poll, and succeeds only on an exactly 16-byte reply reading "Link Established", so the
        /// worst case is about one second.
        /// </summary>
        private bool ConnectToTURNServer(string ip, int port, decimal conferenceId)
        {
            string msg = String.Format("ConnectToTURNServer() - ip: {0}, port: {1}, conferenceId: {2}", ip, port.ToString(), conferenceId.ToString());
            SendToLog(msg);

            byte[] conferenceIdBytes = Encoding.ASCII.GetBytes(conferenceId.ToString());

            byte[] conferenceReqLinkBytes = new byte[8 + conferenceIdBytes.Length];
            InsertIntInByteArr(conferenceReqLinkBytes, GM_TURN_LINK_CODE, 0);
            InsertIntInByteArr(conferenceReqLinkBytes, conferenceIdBytes.Length, 4);
            Buffer.BlockCopy(conferenceIdBytes, 0, conferenceReqLinkBytes, 8, conferenceIdBytes.Length);
            
            bool connected = false;
            int reqAttempts = 0;
            try
            {
                // An unparsable ip escapes to the outer catch and returns false; both callers pass
                // an address string, not a host name.
                IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Parse(ip), port);

                do
                {
                    try
                    {
                        // Send errors are ignored, so the attempt is still counted and the loop
                        // continues.
                        _udpSocket.SendTo(conferenceReqLinkBytes, ipEndPoint);
                    }
                    catch (Exception) { }

                    // Waits up to 100 ms (100000 microseconds) for a reply; any other datagram
                    // read here is discarded.
                    if (_udpSocket.Poll(100000, SelectMode.SelectRead))
                    {
                        try
                        {
                            byte[] receiveBytes = new byte[50];
                            int byte_count = _udpSocket.Receive(receiveBytes);
                            if (byte_count == 16)
                            {
                                string conferenceEstablishedStatus = Encoding.ASCII.GetString(receiveBytes, 0, byte_count);
                                if (conferenceEstablishedStatus.Equals("Link Established"))
                                {
                                    connected = true;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    reqAttempts++;
                } while (!connected && reqAttempts < 10);
            }
            catch (Exception) { }

            SendToLog("ConnectToTURNServer() - leaving, connected = " + connected.ToString());

            return connected;
        }

        /// <summary>
        /// Listens for up to HOLE_PUNCH_SECONDS for the caller's "GM Udp connected" datagram,
        /// optionally sending "junk" to sending_end_point each round to open our side's NAT
        /// mapping. On a match, it reports success to the peer with UdpConnectionEstabMsg(true)
        /// over the signalling channel. Each round is one send plus a 100 ms poll.
        /// </summary>
        private bool CalleeEstablishUDPConnection(UdpConnectionReq ucReq, bool punchHole, SendToRemoteDelegate sendRemoteMethod, IPEndPoint sending_end_point, out string errorString)
        {
            byte[] sendBytes = Encoding.ASCII.GetBytes("junk");

            DateTime stopDT = DateTime.Now.AddSeconds(HOLE_PUNCH_SECONDS);
            bool connected = false;
            errorString = "Timeout on establishing connection";
            // The loop ends on success, on timeout, or at the first exception, whose message
            // replaces errorString.
            while (stopDT > DateTime.Now && !connected)
            {
                try
                {
                    if (punchHole)
                    {
                        _udpSocket.SendTo(sendBytes, sending_end_point);
                    }

                    if (_udpSocket.Poll(100000, SelectMode.SelectRead))
                    {
                        // The 65000-byte buffer covers nearly any UDP payload, so a large stray
                        // datagram is read whole rather than cut short.
                        byte[] sharedBytes = new byte[65000];
                        int byte_count = _udpSocket.Receive(sharedBytes);
                        
                        string myData = Encoding.ASCII.GetString(sharedBytes, 0, byte_count);
                        // Only an exact match counts; any other datagram, including "junk" from
                        // the peer's own hole punching, is ignored.
                        if (myData.CompareTo("GM Udp connected") == 0)
                        {
                            SendToLog("UdpUtils.CalleeEstablishUDPConnection() - got string, sending UdpConnectionEstabMsg(connectionEstablished = true)");

                            UdpConnectionEstabMsg ucEstabMsg = new UdpConnectionEstabMsg();
                            ucEstabMsg.Init(ucReq.DestinationEndpoint, ucReq.SourceEndpoint, true, ucReq._udpChannelType);
                            byte[] payLoad = ucEstabMsg.GetXml();
                            sendRemoteMethod(payLoad);
                                            
                            connected = true;                                            
                        }
                    }
                }
                catch (Exception e)
                {
                    SendToLog("UdpUtils.CalleeEstablishUDPConnection() - Exception while establishing connection" + e.Message);
                    
                    connected = false;
                    errorString = "Exception while establishing connection" + e.Message;
                    break;
                }
            }
            return connected;
        }

        /// <summary>
        /// Caller side, final step: picks the peer endpoint from the response with the same
        /// public/private rule the callee uses, then sends "GM Udp connected" either directly (P2P)
        /// or through the relay registered under _conferenceId. Success is not reported here;
        /// OnFailue is called if _isConnected is still false when sending stops.
        /// </summary>
        public void Respond2UdpConnResp(UdpConnectionResp ucResp, OnFailureDelegate OnFailue)
        {
            try
            {
                SendToLog("UdpUtils.Respond2UdpConnResp() - entered");

                if (ucResp != null && _udpSocket != null)
                {
                    _isConnected = false;

                    IPAddress destinationAdress = null;
                    _udpDestinationEndPoint = null;
                    if (ucResp._publicIp != _publicIP)
                    {
                        destinationAdress = System.Net.IPAddress.Parse(ucResp._publicIp);
                        _udpDestinationEndPoint = new IPEndPoint(destinationAdress, ucResp._publicPort);
                    }
                    else
                    {
                        destinationAdress = System.Net.IPAddress.Parse(ucResp._privateIp);
                        _udpDestinationEndPoint = new IPEndPoint(destinationAdress, ucResp._privatePort);
                    }

                    if (ucResp._connectionType == UdpConnectionType.P2P)
                    {
                        CallerEstablishUDPConnection();
                    }
                    else
                    {
                        // TURN needs the relay endpoint saved by EstablishUdpConnection; without
                        // it, nothing is sent and the timeout failure follows.
                        if (!_isConnected && TURNserver != null)
                        {
                            // For TURN, the datagram goes to the relay, which replaces the peer
                            // endpoint chosen above.
                            _udpDestinationEndPoint = TURNserver;
                            if (ConnectToTURNServer(TURNserver.Address.ToString(), TURNserver.Port, _conferenceId))
                            {
                                CallerEstablishUDPConnection();
                            }
                        }
                    }
                    
                    // _isConnected turns true only if UdpIsConnected(true) is called from outside
                    // while the sending loop runs.
                    if (!_isConnected)
                    {
                        SendToLog("UdpUtils.Respond2UdpConnResp() - Timeout on establishing connection");
                        OnFailue("Timeout on establishing connection");
                    }
                }
            }
            catch (Exception e)
            {
                SendToLog("UdpUtils.Respond2UdpConnResp() - Exception processing UDP connection response: " + e.Message);
                OnFailue("Exception processing UDP connection response");
            }
        }

        /// <summary>
        /// Sends "GM Udp connected" every 100 ms for up to 10 seconds (HOLE_PUNCH_SECONDS + 3)
        /// until _isConnected is set, which is about 100 datagrams in the worst case. A send
        /// exception propagates to the catch in Respond2UdpConnResp.
        /// </summary>
        private void CallerEstablishUDPConnection()
        {
            byte[] sendBytes = Encoding.ASCII.GetBytes("GM Udp connected");
            
            DateTime stopDT = DateTime.Now.AddSeconds(HOLE_PUNCH_SECONDS + 3);
            while (stopDT > DateTime.Now && !_isConnected)
            {
                _udpSocket.SendTo(sendBytes, _udpDestinationEndPoint);
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Lets the owner mark the link up or down; passing true stops the loop in
        /// CallerEstablishUDPConnection.
        /// </summary>
        public void UdpIsConnected(bool connected)
        {
            _isConnected = connected;
        }

        /// <summary>
        /// Returns true when the socket ends up not connected, including when it never was;
        /// Disconnect(true) keeps the socket reusable. Returns false on an exception or a null
        /// socket.
        /// </summary>
        public bool DisconnectUdpConnection()
        {
            bool ret = false;
            try
            {
                if (_udpSocket != null)
                {
                    if (_udpSocket.Connected)
                    {
                        _udpSocket.Disconnect(true);
                    }
                    if (!(_udpSocket.Connected))
                    {
                        ret = true;
                    }
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }
    }
}
