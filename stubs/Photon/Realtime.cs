// Stand-in for Photon Realtime's types (Player, Room, RoomOptions, DisconnectCause) as the in-process
// Photon stand-in (Pun.cs, PhotonCloud.cs) uses them.
using System.Collections.Generic;

namespace Photon.Realtime
{
    public class Player
    {
        public string NickName;
        public int ActorNumber { get; }

        internal Player(int actorNumber, string nickName)
        {
            ActorNumber = actorNumber;
            NickName = nickName;
        }

        public override string ToString() => "#" + ActorNumber + " '" + NickName + "'";
    }

    public class RoomOptions
    {
        public byte MaxPlayers;
    }

    public class Room
    {
        public string Name { get; }
        public byte MaxPlayers { get; }
        public bool IsOpen { get; set; } = true;
        public Player MasterClient { get; internal set; }
        public List<Player> Players { get; } = new List<Player>();
        public int PlayerCount => Players.Count;

        internal Room(string name, byte maxPlayers, Player master)
        {
            Name = name;
            MaxPlayers = maxPlayers;
            MasterClient = master;
            Players.Add(master);
        }
    }

    public enum DisconnectCause { None, DisconnectByClientLogic, ClientTimeout }
}
