/*
 * Connects a TcpClient within a time limit. Connect starts BeginConnect and blocks on an event,
 * which the callback sets after EndConnect succeeds or fails. Connect then either returns the
 * client, or closes it and throws a TimeoutException or the callback's exception.
 */
using System;
using System.Net.Sockets;
using System.Threading;
namespace Networking
{
	internal class TcpConnector
	{
		private bool connected;

		private Exception connectException;

		private ManualResetEvent connectDone;

		public int ConnectTimeout;

		public TcpClient Connect(string host, int port, int timeout)
		{
			connected = false;
			connectException = null;
			// The fields are reset for each attempt, so one instance handles one Connect at a
			// time.
			connectDone = new ManualResetEvent(false);
			TcpClient client = new TcpClient();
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

		private void ConnectCallback(IAsyncResult result)
		{
			try
			{
				((TcpClient)result.AsyncState).EndConnect(result);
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
