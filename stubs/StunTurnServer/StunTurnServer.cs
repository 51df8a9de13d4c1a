// STAND-IN: a small replacement for the outside STUN/TURN server that UdpUtils
// (src/ZalsaNex/UdpUtils.cs) talks to, which cannot be had here.
// It serves on 127.0.0.1 only, with the protocol read from UdpUtils:
//  - lookup: the datagram "msg" is answered with the ASCII text "ip:port" of its sender;
//  - relay link: int32 0xDEAF, int32 N, N ASCII bytes of a conference id (little-endian)
//    is answered with "Link Established" and links the sender to that conference id;
//  - relay: any other datagram from a linked sender goes to the other senders linked
//    to the same conference id.
// Run: mono stubs/StunTurnServer/bin/Debug/net48/StunTurnServer.exe PORT
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
    public sealed class StunTurnServer : IDisposable
    {
        private const int LinkCode = 0xDEAF;

        private readonly UdpClient _udp;
        private readonly Dictionary<IPEndPoint, string> _links = new Dictionary<IPEndPoint, string>();
        private volatile bool _stopped;

        public int Port { get; private set; }

        // port 0 takes a free port
        public StunTurnServer(int port)
        {
            _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            Port = ((IPEndPoint)_udp.Client.LocalEndPoint).Port;
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (!_stopped)
            {
                try
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] data = _udp.Receive(ref from);
                    Handle(data, from);
                }
                catch (SocketException)
                {
                    // a peer gone away; go on unless stopped
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }
        }

        private void Handle(byte[] data, IPEndPoint from)
        {
            string conference;
            if (data.Length >= 8 && BitConverter.ToInt32(data, 0) == LinkCode && data.Length == 8 + BitConverter.ToInt32(data, 4))
            {
                _links[from] = Encoding.ASCII.GetString(data, 8, data.Length - 8);
                Reply(Encoding.ASCII.GetBytes("Link Established"), from);
            }
            else if (Encoding.ASCII.GetString(data) == "msg")
            {
                Reply(Encoding.ASCII.GetBytes(from.Address + ":" + from.Port), from);
            }
            else if (_links.TryGetValue(from, out conference))
            {
                foreach (IPEndPoint peer in _links.Where(l => l.Value == conference && !l.Key.Equals(from)).Select(l => l.Key).ToList())
                {
                    Reply(data, peer);
                }
            }
        }

        private void Reply(byte[] data, IPEndPoint to)
        {
            _udp.Send(data, data.Length, to);
        }

        public void Dispose()
        {
            _stopped = true;
            _udp.Close();
        }

        public static int Main(string[] args)
        {
            int port;
            if (args.Length != 1 || !int.TryParse(args[0], out port))
            {
                Console.WriteLine("usage: StunTurnServer.exe PORT");
                return 1;
            }
            using (StunTurnServer server = new StunTurnServer(port))
            {
                Console.WriteLine("STUN/TURN stand-in serving on 127.0.0.1:" + server.Port);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
