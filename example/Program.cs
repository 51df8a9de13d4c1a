/*
 * Builds a login request from the user name and password given on the command line and turns it
 * into a byte frame. It then parses that same frame into a second request and prints the decoded
 * fields, so the output shows what came back from the bytes.
 */
using System;
using ZalsaNex;

namespace Example
{
    // Frames a LoginReq as the 13-byte header + XML, reads the header back and decodes it.
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Exactly two arguments are required; any other count prints usage and exits with code
            // 1.
            if (args.Length != 2)
            {
                Console.WriteLine("usage: Example.exe USER PASSWORD");
                return 1;
            }

            LoginReq req = new LoginReq();
            req.Init(ApplicationEndpoint.Unknown, ApplicationEndpoint.Unknown, args[0], args[1]);
            byte[] frame = req.GetXml();

            // This is a separate object, so every value printed below comes from the frame rather
            // than from req.
            LoginReq decoded = new LoginReq();
            MessageHeaderData mhd = decoded.GetMessageHeader(frame);
            // The header parsed on the previous line is passed in here, so GetMessageHeader has to
            // run before InitfromXml.
            decoded.InitfromXml(frame, mhd);

            // The command id is printed both by name and as its int value.
            Console.WriteLine("command id: " + decoded.GetCommandId() + " (" + (int)decoded.GetCommandId() + ")");
            Console.WriteLine("message length: " + mhd.MessageLength + " bytes");
            Console.WriteLine("status: " + decoded.GetStatusResult());
            Console.WriteLine("user name: " + decoded.UserName);
            Console.WriteLine("password: " + decoded.Password);
            Console.WriteLine("force: " + decoded.Force);
            return 0;
        }
    }
}
