// Stand-in for GooglePlayGames' real-time multiplayer (PlayGamesPlatform.RealTime): no game server,
// a folder that the players' games share, named by environment variable GAME_ROOM_DIR (read at each
// look; default "room" under the current directory). A player looking for a quick game takes a mark
// <id>.wait that another left there, renaming it <id>.2, or else leaves a mark of its own. In the
// room each side appends what it sends, one base64 line a message, to its own file (<id>.1 for the
// first to look, <id>.2 for the other) and reads the other's. Once a frame, before Update, a room
// tells its player of the pairing (the first to look goes first), then hands on each new message.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class RealTimeClient
    {
        /// <summary>Looks for an opponent; onConnected(goesFirst) is called on both players once paired.</summary>
        public Room CreateQuickGame(Action<bool> onConnected, Action<byte[]> onMessage)
        {
            string dir = Environment.GetEnvironmentVariable("GAME_ROOM_DIR");
            string folder = string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), "room") : dir;
            Directory.CreateDirectory(folder);
            var room = new Room { connected = onConnected, received = onMessage };
            foreach (string mark in Directory.GetFiles(folder, "*.wait"))
            {
                try { File.Move(mark, Path.ChangeExtension(mark, "2")); }
                catch (IOException) { continue; }   // another player took it first
                (room.outbox, room.inbox) = (Path.ChangeExtension(mark, "2"), Path.ChangeExtension(mark, "1"));
                break;
            }
            if (room.outbox == null)
            {
                string id = Path.Combine(folder, Guid.NewGuid().ToString("N"));
                (room.mark, room.outbox, room.inbox, room.first) = (id + ".wait", id + ".1", id + ".2", true);
                File.WriteAllText(room.mark, "");
            }
            Engine.BeforeUpdate += room.Poll;
            return room;
        }
    }

    /// <summary>One player's place in a room.</summary>
    public class Room
    {
        internal string mark, outbox, inbox;
        internal bool first, paired;
        internal int read;
        internal Action<bool> connected;
        internal Action<byte[]> received;

        public void SendMessageToAll(byte[] data) => File.AppendAllText(outbox, Convert.ToBase64String(data) + "\n");

        /// <summary>The first to look is paired once the other has taken its mark; only whole lines are read.</summary>
        internal void Poll()
        {
            if (!paired && first && !File.Exists(inbox)) return;
            if (!paired) { paired = true; connected(first); }
            if (!File.Exists(inbox)) return;
            string[] lines = File.ReadAllText(inbox).Split('\n');
            while (read < lines.Length - 1) received(Convert.FromBase64String(lines[read++]));
        }

        public void LeaveRoom()
        {
            Engine.BeforeUpdate -= Poll;
            if (mark != null) File.Delete(mark);
            File.Delete(inbox);
        }
    }
}
