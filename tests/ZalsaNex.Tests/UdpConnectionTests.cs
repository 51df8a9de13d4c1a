using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using ZalsaNex;

namespace ZalsaNex.Tests
{
    // UDP connection between two endpoints through the STUN/TURN stand-in (stubs/StunTurnServer).
    public class UdpConnectionTests
    {
        private const string Loopback = "127.0.0.1";

        // One endpoint application: its UdpUtils, and its own channel to the other side.
        private sealed class Side
        {
            /// <summary>
            /// Both sides build UdpUtils with a null first argument and the loopback address.
            /// </summary>
            public readonly UdpUtils Udp = new UdpUtils(null, Loopback);
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
            public Side Peer;
            public int ServerPort;
            /// <summary>
            /// Set to the connection type by the success callback and null until then; Connect
            /// compares it with the requested type.
            /// </summary>
            public UdpConnectionType? Success;
            public string Failure;
            public string PublicIP;
            public int PublicPort;

            public void Send(byte[] xml)
            {
                Side peer = Peer;
                // The peer is read once and delivery runs on its own thread, so a handler that
                // blocks while waiting for UDP traffic does not stall the side that sent the
                // message.
                new Thread(() => peer.Deliver(xml)) { IsBackground = true }.Start();
            }

            private void Deliver(byte[] xml)
            {
                MessageHeaderData mhd = new UdpConnectionReq().GetMessageHeader(xml);
                if (mhd.CommandId == DraneRenRemoteCmd.UdpConnectionReqCmd)
                {
                    UdpConnectionReq req = new UdpConnectionReq();
                    req.InitfromXml(xml, mhd);
                    // The callee answers through the server on the same port and sends its
                    // signalling back through Send; either callback records the outcome and
                    // releases Done.
                    Udp.Respond2UdpConnReq(req, Loopback, ServerPort, Send, t => { Success = t; Done.Set(); }, e => { Failure = e; Done.Set(); }, false, out PublicIP, out PublicPort);
                }
                else if (mhd.CommandId == DraneRenRemoteCmd.UdpConnectionRespCmd)
                {
                    UdpConnectionResp resp = new UdpConnectionResp();
                    resp.InitfromXml(xml, mhd);
                    // A failure is recorded, but Done is set either way, so Connect's later
                    // Failure check is what catches the error.
                    Udp.Respond2UdpConnResp(resp, e => Failure = e);
                    Done.Set();
                }
                else if (mhd.CommandId == DraneRenRemoteCmd.UdpConnectionEstabMsgCmd)
                {
                    UdpConnectionEstabMsg estab = new UdpConnectionEstabMsg();
                    estab.InitfromXml(xml, mhd);
                    // Only a message that reports an established connection marks this side's
                    // UdpUtils as connected.
                    if (estab._connectionEstablished)
                    {
                        Udp.UdpIsConnected(true);
                    }
                }
            }
        }

        private static void Connect(int serverPort, UdpConnectionType type, out Side caller, out Side callee)
        {
            caller = new Side { ServerPort = serverPort };
            callee = new Side { ServerPort = serverPort, Peer = caller };
            caller.Peer = callee;

            Assert.True(caller.Udp.EstablishUdpConnection(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, Loopback, serverPort,
                caller.Send, type, false, out caller.PublicIP, out caller.PublicPort));
            // Each side gets up to 15 seconds: the callee's callbacks and the caller's response
            // handling each set Done, and a timeout fails the test.
            Assert.True(callee.Done.Wait(15000));
            Assert.True(caller.Done.Wait(15000));
            Assert.Null(callee.Failure);
            Assert.Null(caller.Failure);
            Assert.Equal(type, callee.Success);
        }

        [Fact]
        public void P2PConnectsWithLookupThroughServer()
        {
            using (Stubs.StunTurnServer server = new Stubs.StunTurnServer(0))
            {
                Side caller, callee;
                Connect(server.Port, UdpConnectionType.P2P, out caller, out callee);

                Assert.True(caller.Udp.IsPublicIPAndPortValid());
                Assert.True(callee.Udp.IsPublicIPAndPortValid());
                Assert.Equal(Loopback, caller.PublicIP);
                Assert.Equal(caller.Udp._localUdpPort, caller.PublicPort);
                Assert.Equal(callee.Udp._localUdpPort, callee.PublicPort);
                // In P2P the caller sends straight to the callee's bound port, not through the
                // server.
                Assert.Equal(callee.Udp._localUdpPort, caller.Udp._udpDestinationEndPoint.Port);
            }
        }

        [Fact]
        public void TurnRelaysAfterConnecting()
        {
            using (Stubs.StunTurnServer server = new Stubs.StunTurnServer(0))
            {
                Side caller, callee;
                Connect(server.Port, UdpConnectionType.Turn, out caller, out callee);
                // In Turn mode the caller's destination is the server itself, which forwards
                // datagrams to the other sender linked under the same conference id.
                Assert.Equal(server.Port, caller.Udp._udpDestinationEndPoint.Port);

                caller.Udp._udpSocket.SendTo(Encoding.ASCII.GetBytes("vitals 72 bpm"), caller.Udp._udpDestinationEndPoint);

                Socket socket = callee.Udp._udpSocket;
                // Each Receive waits at most 3 seconds and throws on timeout, so a relay that
                // never arrives fails the test; the loop allows up to 200 datagrams before giving
                // up.
                socket.ReceiveTimeout = 3000;
                byte[] buf = new byte[1000];
                string got = null;
                for (int i = 0; i < 200 && got != "vitals 72 bpm"; i++)
                {
                    got = Encoding.ASCII.GetString(buf, 0, socket.Receive(buf)); // earlier "GM Udp connected" copies may come first
                }
                Assert.Equal("vitals 72 bpm", got);
            }
        }

        [Fact]
        public void CalleeGivesUpPacedWhenCallerNeverAnswers()
        {
            using (Socket caller = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                // This socket stands for the caller: it counts hole-punch datagrams but never
                // answers, so the callee's attempt has to run out of time.
                caller.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                caller.ReceiveTimeout = 300;
                int port = ((IPEndPoint)caller.LocalEndPoint).Port;
                int punches = 0;
                bool stop = false;
                Thread reader = new Thread(() =>
                {
                    byte[] buf = new byte[100];
                    while (!stop)
                    {
                        try { caller.Receive(buf); punches++; } catch (SocketException) { }
                    }
                });
                reader.Start();

                UdpConnectionReq req = new UdpConnectionReq();
                // Both address pairs point at the silent socket, so every datagram the callee
                // sends toward the caller lands on it.
                req.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, Loopback, port, Loopback, port, false, UdpChannelType.GMChatUdp);
                string failure = null, pIP;
                int pPort;
                System.Collections.Generic.List<DraneRenRemoteCmd> sent = new System.Collections.Generic.List<DraneRenRemoteCmd>();
                // Server port 0 and a final true; the checks follow the call directly, so the test
                // expects the attempt and its timeout to be over when the call returns.
                new UdpUtils(null, Loopback).Respond2UdpConnReq(req, Loopback, 0, b => sent.Add(req.GetMessageHeader(b).CommandId),
                    t => failure = "success", e => failure = e, true, out pIP, out pPort);
                stop = true;
                reader.Join();

                // The success callback writes "success", so a connection wrongly reported as made
                // would also fail this check.
                Assert.Equal("Timeout on establishing connection", failure);
                // Exactly two signalling messages are expected, the response and then the
                // established-message, in that order.
                Assert.Equal(new[] { DraneRenRemoteCmd.UdpConnectionRespCmd, DraneRenRemoteCmd.UdpConnectionEstabMsgCmd }, sent.ToArray());
                Assert.InRange(punches, 1, 200); // one hole punch per 100 ms poll for 7 s, not a flood
            }
        }

        [Fact]
        public void NoServerOrUnresolvedTurnServerFails()
        {
            int port;
            using (Socket probe = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                probe.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                // The probe socket is closed when the using block ends, so nothing listens on this
                // port afterwards.
                port = ((IPEndPoint)probe.LocalEndPoint).Port;
            }
            UdpUtils udp = new UdpUtils(null, Loopback);
            string pIP;
            int pPort;
            Stopwatch watch = Stopwatch.StartNew();

            Assert.False(udp.EstablishUdpConnection(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, Loopback, port,
                b => { throw new InvalidOperationException("nothing may be sent"); }, UdpConnectionType.P2P, false, out pIP, out pPort));
            // The lookup must fail within 15 seconds, and the send callback throws, so no
            // signalling may go out before the failure.
            Assert.True(watch.ElapsedMilliseconds < 15000);
            // A failed lookup leaves the public address as "" and the port as -1.
            Assert.Equal("", pIP);
            Assert.Equal(-1, pPort);
            Assert.False(udp.IsPublicIPAndPortValid());

            int sent = 0;
            Assert.False(udp.EstablishUdpConnection(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, "no-such-host.invalid", port,
                b => sent++, UdpConnectionType.Turn, false, out pIP, out pPort));
            Assert.Equal(0, sent);

            udp.Dispose(); // the socket is released now, not at garbage collection
            Assert.Throws<ObjectDisposedException>(() => udp._udpSocket.Available);
        }
    }
}
