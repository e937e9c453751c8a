using System;
using System.Runtime.CompilerServices;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
namespace CredentialPolicies
{
	internal class AlwaysSendCredentialPolicy : ICredentialPolicy
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		bool ICredentialPolicy.ShouldSendCredential(Uri challengeUri, WebRequest request, NetworkCredential credential, IAuthenticationModule authenticationModule)
		{
			return true;
		}
	}
}
namespace Networking
{
	internal class TcpConnector
	{
		private bool connected;

		private Exception connectException;

		private ManualResetEvent connectDone;

		public int ConnectTimeout;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public System.Net.Sockets.TcpClient Connect(string host, int port, int timeout)
		{
			connected = false;
			connectException = null;
			connectDone = new ManualResetEvent(false);
			System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient();
			client.BeginConnect(host, port, ConnectCallback, client);
			if (!connectDone.WaitOne(timeout, false))
			{
				client.Close();
				throw new TimeoutException("Connecting to " + host + ":" + port + " timed out after " + timeout + " ms.");
			}
			if (!connected)
			{
				client.Close();
				throw connectException;
			}
			return client;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ConnectCallback(IAsyncResult result)
		{
			try
			{
				((System.Net.Sockets.TcpClient)result.AsyncState).EndConnect(result);
				connected = true;
			}
			catch (Exception ex)
			{
				connectException = ex;
			}
			finally
			{
				connectDone.Set();
			}
		}
	}
}
