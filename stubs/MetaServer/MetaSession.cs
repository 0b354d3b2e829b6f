// Stand-in meta server: one websocket connection. Each binary message is a ClientToServer; the
// answer is a ServerToClient with the same request id, and notifications follow it.
using System;
using Google.Protobuf;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace MetaServer
{
    public sealed class MetaSession : WebSocketBehavior
    {
        private readonly MetaRequestHandler _handler = new MetaRequestHandler();

        public MetaState State { get; set; }

        protected override void OnMessage(MessageEventArgs e)
        {
            if (!e.IsBinary)
            {
                return;
            }
            ClientToServer message;
            try
            {
                message = ClientToServer.Parser.ParseFrom(e.RawData);
            }
            catch (InvalidProtocolBufferException)
            {
                return;
            }
            if (message.Request == null)
            {
                return;
            }

            ResponseEnvelope response;
            Notification[] notifications;
            lock (State)
            {
                response = _handler.Handle(State, message.Request, out notifications);
            }
            Send(new ServerToClient { Response = response }.ToByteArray());
            foreach (Notification notification in notifications)
            {
                Send(new ServerToClient { Notification = notification }.ToByteArray());
            }
        }
    }
}
