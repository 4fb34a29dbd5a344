// Stand-in for Photon PUN (PhotonNetwork, PhotonView, the callbacks) with the Photon cloud in this process:
// the rooms are a list in memory (PhotonCloud.cs plays the server and the other player). Callbacks reach
// the active MonoBehaviourPunCallbacks on the next frame, as the network would deliver them. RPCs for All
// run the [PunRPC] methods of that name on the view's GameObject here (an IEnumerator one as a coroutine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PunRPC : Attribute { }

    public enum RpcTarget { All, AllBufferedViaServer }

    public static class PhotonNetwork
    {
        static readonly List<(Action change, Action<MonoBehaviourPunCallbacks> callback)> pending = new List<(Action, Action<MonoBehaviourPunCallbacks>)>();
        internal static Player instantiatingOwner;
        internal static int lastViewId;

        public static bool AutomaticallySyncScene { get; set; }
        public static string GameVersion { get; set; }
        public static Player LocalPlayer { get; internal set; } = new Player(1, "");
        public static string NickName { get => LocalPlayer.NickName; set => LocalPlayer.NickName = value; }
        public static bool IsConnected { get; private set; }
        public static Room CurrentRoom { get; private set; }
        public static bool InRoom => CurrentRoom != null;
        public static bool IsMasterClient => CurrentRoom != null && CurrentRoom.MasterClient == LocalPlayer;

        // Network events arrive with the next frame.
        internal static void Later(Action change, Action<MonoBehaviourPunCallbacks> callback) => pending.Add((change, callback));

        internal static void Deliver()
        {
            var now = pending.ToArray();
            pending.Clear();
            foreach (var (change, callback) in now)
            {
                change?.Invoke();
                foreach (var target in Engine.Components<MonoBehaviourPunCallbacks>().Where(t => t.isActiveAndEnabled).ToArray())
                    Engine.Guard(() => callback(target));
            }
        }

        public static bool ConnectUsingSettings()
        {
            Later(() => IsConnected = true, t => t.OnConnectedToMaster());
            return true;
        }

        public static bool JoinRandomRoom()
        {
            if (!IsConnected) return false;
            Room room = null;
            Later(() =>
            {
                room = PhotonCloud.rooms.FirstOrDefault(r => r.IsOpen && r.PlayerCount < r.MaxPlayers);
                if (room == null) return;
                room.Players.Add(LocalPlayer);
                CurrentRoom = room;
            }, t => { if (room != null) t.OnJoinedRoom(); else t.OnJoinRandomFailed(32760, "No match found"); });
            return true;
        }

        public static bool CreateRoom(string roomName, RoomOptions roomOptions)
        {
            if (!IsConnected) return false;
            Later(() =>
            {
                // Only OnJoinedRoom comes here, while PUN calls OnCreatedRoom before it; PUN also
                // accepts a null roomOptions and uses defaults, but here a null throws when this
                // change runs on the next frame.
                CurrentRoom = new Room(roomName ?? Guid.NewGuid().ToString(), roomOptions.MaxPlayers, LocalPlayer);
                PhotonCloud.rooms.Add(CurrentRoom);
            }, t => t.OnJoinedRoom());
            return true;
        }

        public static bool LeaveRoom()
        {
            if (!InRoom) return false;
            Leave();
            // Only OnLeftRoom follows here; PUN then goes back to the master server and calls
            // OnConnectedToMaster again.
            Later(null, t => t.OnLeftRoom());
            return true;
        }

        public static void Disconnect()
        {
            if (!IsConnected) return;
            Drop(DisconnectCause.DisconnectByClientLogic);
        }

        internal static void Drop(DisconnectCause cause)
        {
            Leave();
            IsConnected = false;
            Later(null, t => t.OnDisconnected(cause));
        }

        static void Leave()
        {
            if (CurrentRoom == null) return;
            CurrentRoom.Players.Remove(LocalPlayer);
            if (CurrentRoom.PlayerCount == 0) PhotonCloud.rooms.Remove(CurrentRoom);
            else if (CurrentRoom.MasterClient == LocalPlayer) CurrentRoom.MasterClient = CurrentRoom.Players[0];
            CurrentRoom = null;
        }

        /// <summary>
        /// Loads the scene only in this process; with AutomaticallySyncScene on and called by the
        /// master client, PUN also has the room's other clients load it.
        /// </summary>
        public static void LoadLevel(string levelName) => UnityEngine.SceneManagement.SceneManager.LoadScene(levelName);

        // Clones the prefab that the host put in Resources under that name, owned by the local player.
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
        {
            var prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null)
            {
                Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder.");
                return null;
            }
            // No room is needed here; outside a room, PUN's Instantiate logs an error and returns
            // null.
            return InstantiateFor(LocalPlayer, prefab, position, rotation);
        }

        internal static GameObject InstantiateFor(Player owner, GameObject prefab, Vector3 position, Quaternion rotation)
        {
            instantiatingOwner = owner;
            try { return UnityEngine.Object.Instantiate(prefab, position, rotation); }
            finally { instantiatingOwner = null; }
        }

        // The round trip to the in-process cloud, measured.
        public static int GetPing()
        {
            // Times only an empty lock, so it is nearly always 0, not a round trip to a server.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            lock (PhotonCloud.rooms) { }
            return (int)watch.ElapsedMilliseconds;
        }

        internal static void Reset()
        {
            pending.Clear();
            PhotonCloud.rooms.Clear();
            PhotonCloud.Other = null;
            LocalPlayer = new Player(1, "");
            IsConnected = AutomaticallySyncScene = false;
            CurrentRoom = null;
            GameVersion = null;
            lastViewId = 0;
        }
    }

    public class PhotonView : MonoBehaviour
    {
        public int ViewID = ++PhotonNetwork.lastViewId;
        public Player Owner;

        // A scene object's view belongs to the master client, and to us when not in a room.
        public bool IsMine => Owner == null ? !PhotonNetwork.InRoom || PhotonNetwork.IsMasterClient : Owner == PhotonNetwork.LocalPlayer;

        internal override void AfterClone()
        {
            base.AfterClone();
            ViewID = ++PhotonNetwork.lastViewId;
            Owner = PhotonNetwork.instantiatingOwner;
        }

        /// <summary>
        /// The target is ignored and the methods run at once; PUN runs AllBufferedViaServer only
        /// when the server sends it back, and buffers it for players who join later.
        /// </summary>
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            bool found = false;
            foreach (var mb in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                var method = Engine.FindMethod(mb.GetType(), methodName);
                if (method == null || method.GetCustomAttribute<PunRPC>() == null) continue;
                found = true;
                object result;
                try { result = method.Invoke(mb, parameters.Length == 0 ? null : parameters); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            if (!found)
                Debug.LogError("PhotonView with ID " + ViewID + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) or @PunRPC(JS) property!");
        }
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviourPun
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnLeftLobby() { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
    }

    /// <summary>
    /// Empty: no Animator state is synchronised, unlike PUN's component.
    /// </summary>
    public class PhotonAnimatorView : MonoBehaviour { }

    public class PhotonTransformViewClassic : MonoBehaviour { }
}
