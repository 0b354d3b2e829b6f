using System.Net;


namespace Aftermath.Common.Match
{
	/// <summary>
	/// Carries the address, account id and IP of a new connection, as returned by GetNewConnection.
	/// </summary>
	public class ClientConnectionInfo
	{
		public int Addr;
		public string AccountId;
		public IPAddress Ip;
	}
}
