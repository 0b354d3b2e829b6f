/*
 * Match transport: poll for connections, call Recv then ReleaseRecv, call PrepareToSend then
 * SendPrepared to an int address, and Disconnect.
 */
namespace Aftermath.Common.Match {
    public interface IMatchNetwork {
        ClientConnectionInfo GetNewConnection();
        int GetLostConnection();

        int Recv(out byte[] buf, out int offset, out int len);
        void ReleaseRecv();

        void PrepareToSend(out byte[] buf, out int offset, out int len);
        void SendPrepared(int addr, int len);
        void Disconnect(int addr);
    }
}
