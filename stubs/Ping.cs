/*
 * Stand-in for Windows' Ping.exe, the outside program that NetP starts as `Ping.exe <host> -t -l N`.
 * It resolves the host, sends an ICMP echo request with an N-byte payload once a second until it is
 * killed, and prints each result in the lines that Windows' ping writes. Only those arguments are read.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;

class PingStub
{
    static void Main(string[] args)
    {
        string host = args[0];
        int size = int.Parse(args[Array.IndexOf(args, "-l") + 1]);
        IPAddress address;
        try
        {
            address = Dns.GetHostAddresses(host).First(a => a.AddressFamily == AddressFamily.InterNetwork);
        }
        catch (Exception)
        {
            Console.WriteLine("Ping request could not find host " + host + ". Please check the name and try again.");
            return;
        }
        Console.WriteLine("Pinging " + host + " [" + address + "] with " + size + " bytes of data:");
        using (Ping ping = new Ping())
        {
            while (true)
            {
                PingReply reply = ping.Send(address, 4000, new byte[size]);
                if (reply.Status == IPStatus.Success)
                    Console.WriteLine("Reply from " + address + ": bytes=" + size + " time" +
                        (reply.RoundtripTime < 1 ? "<1" : "=" + reply.RoundtripTime) + "ms TTL=" + reply.Options.Ttl);
                else
                    Console.WriteLine("Request timed out.");
                Thread.Sleep(1000);
            }
        }
    }
}
