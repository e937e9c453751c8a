/*
 * Exercises the credential policy through AuthenticationManager and TcpConnector.Connect against
 * loopback listeners on OS-chosen ports. It covers three connects: one that succeeds, one that is
 * refused, and one that times out because the listener's backlog is kept full.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using CredentialPolicies;
using Networking;
using Xunit;

public class CredentialPoliciesTests
{
    [Fact]
    public void PolicyAlwaysSendsThroughAuthenticationManager()
    {
        // The policy is process-wide static state, so the test sets it before reading it back.
        AuthenticationManager.CredentialPolicy = new AlwaysSendCredentialPolicy();
        Assert.True(AuthenticationManager.CredentialPolicy.ShouldSendCredential(new Uri("http://127.0.0.1/"), null, null, null));
    }

    [Fact]
    public void ConnectReturnsConnectedClient()
    {
        // Port 0 lets the OS pick a free port, which is read back from LocalEndpoint once the
        // listener has started.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            using (TcpClient client = new TcpConnector().Connect("127.0.0.1", port, 5000))
            {
                Assert.True(client.Connected);
                Assert.Equal(port, ((IPEndPoint)client.Client.RemoteEndPoint).Port);
            }
        }
        finally
        {
            listener.Stop();
        }
    }

    [Fact]
    public void RefusedPortThrowsSocketException()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        // Stopping the listener frees the port, so nothing listens there and the loopback connect
        // is refused rather than left waiting.
        listener.Stop();

        var ex = Assert.Throws<SocketException>(() => new TcpConnector().Connect("127.0.0.1", port, 5000));
        Assert.Equal(SocketError.ConnectionRefused, ex.SocketErrorCode);
    }

    [Fact]
    public void UnansweredConnectTimesOut()
    {
        // A listener that never accepts: once its backlog is full, loopback SYNs go unanswered.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        // A backlog of 1 fills quickly with the sockets below, because nothing ever accepts them.
        listener.Start(1);
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        var fillers = new List<Socket>();
        try
        {
            for (int i = 0; i < 8; i++)
            {
                var s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                s.BeginConnect(IPAddress.Loopback, port, null, null);
                fillers.Add(s);
            }
            // Gives the eight pending connects time to take up the backlog before the timed
            // connect starts.
            System.Threading.Thread.Sleep(200);

            var watch = Stopwatch.StartNew();
            Assert.Throws<TimeoutException>(() => new TcpConnector().Connect("127.0.0.1", port, 500));
            // With a 500 ms timeout, at least 400 ms must pass to show the wait really happened,
            // and 5000 ms bounds a slow machine.
            Assert.InRange(watch.ElapsedMilliseconds, 400, 5000);
        }
        finally
        {
            fillers.ForEach(s => s.Close());
            listener.Stop();
        }
    }
}
