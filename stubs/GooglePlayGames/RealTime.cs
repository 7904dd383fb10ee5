// Stand-in for GooglePlayGames' real-time multiplayer (PlayGamesPlatform.RealTime): no game server.
// Players of this one process looking for a quick game are paired two by two in a room; on pairing
// both are told, the first to look as the one who goes first, and each then gets what the other sends.
using System;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class RealTimeClient
    {
        internal Room waiting;

        /// <summary>Looks for an opponent; onConnected(goesFirst) is called on both players once paired.</summary>
        public Room CreateQuickGame(Action<bool> onConnected, Action<byte[]> onMessage)
        {
            var self = new Room { client = this, received = onMessage };
            if (waiting == null) { waiting = self; self.connected = onConnected; return self; }
            (self.other, waiting.other, waiting) = (waiting, self, null);
            self.other.connected(true);
            onConnected(false);
            return self;
        }
    }

    /// <summary>One player's place in a room.</summary>
    public class Room
    {
        internal RealTimeClient client;
        internal Room other;
        internal Action<bool> connected;
        internal Action<byte[]> received;

        public void SendMessageToAll(byte[] data) => other?.received(data);

        public void LeaveRoom()
        {
            if (client.waiting == this) client.waiting = null;
            if (other != null) other.other = null;
            other = null;
        }
    }
}
