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
			return default(System.Net.Sockets.TcpClient);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ConnectCallback(IAsyncResult result)
		{
		}
	}
}
