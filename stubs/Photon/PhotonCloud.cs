// Not part of Photon's API: the server side of the in-process Photon stand-in, for the host. The other
// player is a second copy of the game on another machine; the example or a test acts it here: a room of
// its own, joining or leaving ours, loading our room's scene as its master, its own fighter (owned by it,
// so IsMine is false here), the RPCs it sends, what its copy runs, and a lost connection.
using System.Collections.Generic;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public static class PhotonCloud
    {
        internal static readonly List<Room> rooms = new List<Room>();

        public static Player Other { get; internal set; }
        public static IReadOnlyList<Room> Rooms => rooms;

        static Player NewOther(string nickName) => Other = new Player(2, nickName);

        // The other player makes an open room and waits in it.
        public static Room OpenRoom(string nickName)
        {
            var room = new Room(nickName + "'s room", 2, NewOther(nickName));
            rooms.Add(room);
            return room;
        }

        // The other player joins the room we are in.
        public static void JoinOurRoom(string nickName)
        {
            var room = PhotonNetwork.CurrentRoom;
            var player = NewOther(nickName);
            PhotonNetwork.Later(() => room.Players.Add(player), t => t.OnPlayerEnteredRoom(player));
        }

        // The other player leaves the room we are in.
        public static void LeaveOurRoom()
        {
            var room = PhotonNetwork.CurrentRoom;
            var player = Other;
            PhotonNetwork.Later(() =>
            {
                room.Players.Remove(player);
                if (room.MasterClient == player) room.MasterClient = room.Players.Count > 0 ? room.Players[0] : null;
            }, t => t.OnPlayerLeftRoom(player));
        }

        // The other player, master of our room, loads a scene; with AutomaticallySyncScene we follow.
        public static void LoadLevel(string sceneName)
        {
            if (PhotonNetwork.AutomaticallySyncScene) UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
        }

        // The other player's PhotonNetwork.Instantiate, as it reaches us.
        public static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation) =>
            PhotonNetwork.InstantiateFor(Other, Resources.Load<GameObject>(prefabName), position, rotation);

        // An RPC that the other player sent for All; what it throws here is logged, as when the network
        // delivers it.
        public static void Rpc(PhotonView view, string methodName, params object[] parameters) =>
            Engine.Guard(() => view.RPC(methodName, RpcTarget.All, parameters));

        // What the other player's copy of the game runs: while it runs, she is the local player, so her views
        // are hers (IsMine) and the RPCs that her copy sends for All run here as they arrive.
        public static void AsOther(System.Action act)
        {
            var us = PhotonNetwork.LocalPlayer;
            PhotonNetwork.LocalPlayer = Other;
            try { act(); }
            finally { PhotonNetwork.LocalPlayer = us; }
        }

        // The connection to the cloud is lost.
        public static void Drop() => PhotonNetwork.Drop(DisconnectCause.ClientTimeout);
    }
}
