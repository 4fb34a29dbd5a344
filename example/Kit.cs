// Helpers that the scene builders use to make objects as the Unity editor would: named, parented,
// tagged, active or not, with components and their inspector values.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// All wiring is keyed by GameObject and holds only the current scene's objects.
    /// </summary>
    static class Kit
    {
        // What the scene wires to a UI element's selection (Unity's EventTrigger "Select").
        public static readonly Dictionary<GameObject, Action> OnSelect = new Dictionary<GameObject, Action>();

        // What each button calls when used ("Component.Method [ARG]"), as the scene wires it.
        public static readonly Dictionary<GameObject, string> Clicks = new Dictionary<GameObject, string>();

        // The scene's panels, for "show".
        public static readonly HashSet<GameObject> Panels = new HashSet<GameObject>();

        // The frame at whose end the last scene was loaded.
        public static int LoadedFrame = -1;

        // A scene builder that starts from an empty scene's wiring.
        public static Action Scene(Action build) => () =>
        {
            // Recorded before building, so Execute runs frames until at least one passes after the
            // load.
            LoadedFrame = Engine.FrameCount;
            // Cleared before building, so only the new scene's wiring remains.
            OnSelect.Clear();
            Panels.Clear();
            Clicks.Clear();
            build();
        };

        public static GameObject Panel(string name, Transform parent, bool active = false)
        {
            var panel = Obj(name, parent, active);
            Panels.Add(panel);
            return panel;
        }

        public static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null)
        {
            var go = new GameObject(name);
            // false keeps local position, rotation and scale, as a child placed in the editor
            // keeps its inspector values.
            if (parent != null) go.transform.SetParent(parent, false);
            if (tag != null) go.tag = tag;
            go.SetActive(active);
            return go;
        }

        public static GameObject At(this GameObject go, float x, float y, float z)
        {
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>
        /// setup runs right after the component is added, before it is returned.
        /// </summary>
        public static T Add<T>(this GameObject go, Action<T> setup = null) where T : Component, new()
        {
            var c = go.AddComponent<T>();
            setup?.Invoke(c);
            return c;
        }

        public static TextMeshProUGUI Text(string name, Transform parent, string text, bool active = true, string tag = null) =>
            Obj(name, parent, active, tag).Add<TextMeshProUGUI>(t => t.text = text);

        // A button with its label and what its click calls.
        public static Button Button(string name, Transform parent, string label, string onClick)
        {
            var button = Obj(name, parent).Add<Button>();
            Text(name + " Label", button.transform, label);
            // One entry per button object; a later call for the same object replaces it.
            Clicks[button.gameObject] = onClick;
            return button;
        }

        // A button named by its label.
        public static Button Button(string label, Transform parent, string onClick) => Button(label, parent, label, onClick);

        public static AudioSource Audio(string name, Transform parent = null, string tag = null, string clip = null) =>
            Obj(name, parent, true, tag).Add<AudioSource>(a => { if (clip != null) a.clip = new AudioClip(clip); });

        public static AudioClip Clip(string name, float length = 0) => new AudioClip(name, length);

        /// <summary>
        /// firstSelected may be null, leaving nothing selected.
        /// </summary>
        public static UnityEngine.EventSystems.EventSystem EventSystem(GameObject firstSelected) =>
            Obj("EventSystem").Add<UnityEngine.EventSystems.EventSystem>(e => e.firstSelectedGameObject = firstSelected);
    }
}
