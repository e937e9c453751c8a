/*
 * Command-line example that prints whether the always-send policy would send credentials to the
 * host and port as an HTTP URI, then connects with TcpConnector. It exits 0 on success, 1 when
 * parsing or connecting fails, and 2 when host or port is missing.
 */
using System;
using System.Net;
using CredentialPolicies;
using Networking;

// Usage: dotnet run --project 001_CredentialPolicies/example -- <host> <port> [timeout ms]
if (args.Length < 2)
{
    Console.WriteLine("usage: <host> <port> [timeout ms]");
    return 2;
}

AuthenticationManager.CredentialPolicy = new AlwaysSendCredentialPolicy();
Uri uri = new Uri("http://" + args[0] + ":" + args[1] + "/");
bool send = AuthenticationManager.CredentialPolicy.ShouldSendCredential(uri, null, null, null);
Console.WriteLine("credential policy for " + uri + ": " + (send ? "send" : "do not send"));

try
{
    // The timeout defaults to 5000 ms; a non-numeric value throws here and takes the exit-1 path.
    int timeout = args.Length > 2 ? int.Parse(args[2]) : 5000;
    using (var client = new TcpConnector().Connect(args[0], int.Parse(args[1]), timeout))
    {
        Console.WriteLine("connected to " + client.Client.RemoteEndPoint);
    }
    return 0;
}
catch (Exception ex)
{
    Console.WriteLine("not connected: " + ex.Message);
    return 1;
}
