// The player's commands, one a line: what Unity's input and UI would hand the game, time passing, and the
// screen printed. "other ..." acts the other online player (a second copy of the game elsewhere) through
// the Photon stand-in's server side.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

namespace Example
{
    public class Commands
    {
        readonly Action<string> print;

        public Commands(Action<string> print) { this.print = print; }

        /// <summary>
        /// Parsed the same in every locale, so "0.5" never reads as five.
        /// </summary>
        static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        public void Execute(string line)
        {
            line = line.Trim();
            // Blank lines and lines starting with "#" are skipped without running a frame.
            if (line == "" || line.StartsWith("#")) return;
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            try
            {
                switch (verb)
                {
                    // One frame after the press so the game's Update sees the button down.
                    case "press": Input.Press(rest); Engine.Frame(); break;
                    // The last word is the duration in seconds and the rest is the input name,
                    // which may contain spaces. With no space at all, Substring gets -1 and
                    // throws, which is reported below.
                    case "hold": Input.Hold(rest.Substring(0, rest.LastIndexOf(' ')), Number(rest.Substring(rest.LastIndexOf(' ') + 1))); break;
                    case "click": Click(rest); break;
                    case "type": Type(rest); break;
                    case "select": Select(rest); break;
                    // Names are separated by ';' because pad names can contain spaces. An empty
                    // rest means no pads.
                    case "pads": Input.SetJoystickNames(rest == "" ? new string[0] : rest.Split(';')); break;
                    case "wait": Engine.Run(Number(rest)); break;
                    case "show": Show(); break;
                    case "other": Other(rest); break;
                    case "quit": Application.Quit(); break;
                    default: print("unknown command: " + verb); break;
                }
                // Unity draws a scene only after its first frame (its Start and first Update)
                while (Kit.LoadedFrame == Engine.FrameCount && !Engine.QuitRequested) Engine.Frame();
            }
            catch (Exception)
            {
                // Any failure, such as a missing part, a bad number or an index out of range, is
                // reported with the whole line, and the next command still runs.
                print("cannot do that: " + line);
            }
        }

        /// <summary>
        /// Only active objects are found, so anything under a hidden panel is invisible here. When
        /// several share a name, the order of Engine.Components decides which one is used.
        /// </summary>
        static GameObject Named(string name) => Engine.Components<Transform>().Select(t => t.gameObject).FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        // What a button on screen calls: with Submit down in that frame.
        void Click(string rest)
        {
            // Split at the first space only, so the argument keeps its own spaces.
            var parts = rest.Split(' ', 2);
            var names = parts[0].Split('.');
            string argument = parts.Length > 1 ? parts[1] : null;
            // "Menu.SetDifficult" names type Menu and method SetDifficult. The first active and
            // enabled component of that type is used.
            var target = Engine.Components<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == names[0] && c.isActiveAndEnabled);
            // The overload is chosen by parameter count: none without an argument, exactly one
            // with an argument.
            var method = target?.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == names.Last() && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (method == null)
            {
                print("nothing to click: " + rest);
                return;
            }
            // Allowed only if an active, interactable button is wired to the same
            // "Component.Method". The argument is not compared. An object in Clicks without a
            // Button component counts as interactable.
            if (!Kit.Clicks.Any(c => c.Value.Split(' ')[0] == parts[0] && c.Key.activeInHierarchy && c.Key.GetComponent<Button>()?.interactable != false))
            {
                print("no button on screen does that (or it is off): " + rest);
                return;
            }
            object[] args = null;
            if (argument != null)
            {
                // The text becomes an int, a float, the TextMeshProUGUI on the active object of
                // that name, or else stays a string. For example "Configurations.ShowFpsCount
                // fpsStatusText" passes the text object named fpsStatusText.
                var type = method.GetParameters()[0].ParameterType;
                args = new[]
                {
                    type == typeof(int) ? int.Parse(argument, CultureInfo.InvariantCulture)
                    : type == typeof(float) ? Number(argument)
                    : type == typeof(TextMeshProUGUI) ? Named(argument)?.GetComponent<TextMeshProUGUI>()
                    : (object)argument,
                };
            }
            // Submit is pressed first, so the invoked method sees Submit down in the same frame,
            // as with a real button.
            Input.Press("Submit");
            Engine.Frame(() => method.Invoke(target, args));
        }

        // Types into an input field, or moves a slider or dropdown (which runs what the scene wires to it), in a frame.
        void Type(string rest)
        {
            var parts = rest.Split(' ', 2);
            var field = Named(parts[0]);
            string value = parts.Length > 1 ? parts[1] : "";
            Action set = null;
            // Input field, slider and dropdown are checked in that order, and the first one
            // present wins.
            if (field?.GetComponent<TMP_InputField>() is TMP_InputField input) set = () => input.text = value;
            else if (field?.GetComponent<Slider>() is Slider slider)
            {
                // Parsed now, so a bad number fails before any frame runs.
                float number = Number(value);
                set = () => slider.value = number;
            }
            else if (field?.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
            {
                // A whole number is taken as the index; any other text picks the option with that
                // text.
                int index = int.TryParse(value, out var i) ? i : dropdown.options.FindIndex(o => o.text == value);
                set = () => dropdown.value = index;
            }
            if (set == null)
            {
                print("no field " + parts[0]);
                return;
            }
            // The value is set inside a frame, so listeners wired to the change run in that frame.
            Engine.Frame(set);
        }

        // Moves the UI selection, as the arrows do on a menu, with what the scene wires to the selection.
        void Select(string name)
        {
            var selected = Named(name);
            if (selected == null)
            {
                print("nothing to select: " + name);
                return;
            }
            Engine.Frame(() =>
            {
                // With no EventSystem in the scene, only the wired selection action runs.
                UnityEngine.EventSystems.EventSystem.current?.SetSelectedGameObject(selected);
                if (Kit.OnSelect.TryGetValue(selected, out var onSelect)) onSelect();
            });
        }

        void Show()
        {
            print("scene " + Engine.SceneName + (Time.timeScale == 0 ? " (time stopped)" : ""));
            print("screen " + Screen.currentResolution.width + " x " + Screen.currentResolution.height + (Screen.fullScreen ? " full screen" : " window")
                + ", quality " + QualitySettings.names[QualitySettings.GetQualityLevel()]);
            // Every PlayerIndex is listed, but only pads with a motor above zero are printed.
            foreach (PlayerIndex pad in Enum.GetValues(typeof(PlayerIndex)))
                if (GamePad.Motors(pad) is var (left, right) && (left != 0 || right != 0))
                    print("pad " + pad + " rumbles " + left.ToString(CultureInfo.InvariantCulture) + " / " + right.ToString(CultureInfo.InvariantCulture));
            // The tree is walked from each root in the order Engine.Components gives.
            foreach (var root in Engine.Components<Transform>().Where(t => t.parent == null))
                Show(root.gameObject, 1);
        }

        void Show(GameObject go, int depth)
        {
            // An inactive object hides its whole subtree.
            if (!go.activeInHierarchy) return;
            string line = Describe(go, out bool descend);
            // Multi-line text is kept on one line. Children of an object that printed nothing stay
            // at its depth, so indentation follows printed ancestors only.
            if (line != null) print(new string(' ', depth * 2) + line.Replace("\n", " | "));
            if (!descend) return;
            for (int i = 0; i < go.transform.childCount; i++)
                Show(go.transform.GetChild(i).gameObject, line != null ? depth + 1 : depth);
        }

        /// <summary>
        /// The first matching kind wins. It returns null when there is nothing to print; descend
        /// says whether children are listed. Fighters, cameras, the helicopter, buttons and bars
        /// are listed without their children, so a button's label is not repeated.
        /// </summary>
        static string Describe(GameObject go, out bool descend)
        {
            descend = false;
            if (go.GetComponent<PlayerController>() != null) return Fighter(go);
            if (go.GetComponent<CameraController>() != null)
            {
                // The camera point is another active transform whose name starts with "camera" in
                // any case and sits within 0.001 of the camera. Its parent's PlayerController says
                // whose point it is.
                var point = Engine.Components<Transform>().FirstOrDefault(t => t != go.transform && t.name.ToLower().StartsWith("camera")
                    && t.gameObject.activeInHierarchy && Vector3.Distance(t.position, go.transform.position) < 0.001f);
                var owner = point?.parent?.GetComponent<PlayerController>();
                return "camera at " + Where(go.transform.position) + (point == null ? "" : ", " + (owner != null ? owner.tag + "'s " : "") + point.name);
            }
            if (go.GetComponent<HelicopterController>() != null)
            {
                var forward = go.transform.forward;
                // Compass bearing in the xz plane: 0° along +z, 90° along +x. Forward (1, 0, 0)
                // gives atan2(1, 0) = 90°; +360 then %360 keeps the result within 0..359.
                return "helicopter at " + Where(go.transform.position) + " heading " + Math.Round((Math.Atan2(forward.x, forward.z) * 180 / Math.PI + 360) % 360) + "°";
            }
            if (go.GetComponent<RotateScript>() != null)
            {
                // the loader spins clockwise about its z axis; its text is below it
                descend = true;
                // A turn of θ about z has z = sin(θ/2) and w = cos(θ/2), so 2·atan2(z, w) is θ
                // counter-clockwise, and it is negated to read clockwise. A quarter turn clockwise
                // gives z = -0.707, w = 0.707, atan2 = -45°, shown as 90°.
                return go.name + " spun " + Math.Round((-2 * Math.Atan2(go.transform.rotation.z, go.transform.rotation.w) * 180 / Math.PI + 720) % 360) + "°";
            }
            if (go.GetComponent<RotateObject>() is RotateObject prop)
            {
                // the angle about the axis it spins on
                var q = go.transform.rotation;
                // The spin axis is the direction of its three speeds. Projecting the quaternion's
                // vector part on that axis gives the angle about it, and +720 keeps 2·atan2
                // positive before %360.
                var axis = new Vector3(prop.xSpeed, prop.ySpeed, prop.zSpeed).normalized;
                double angle = 2 * Math.Atan2(q.x * axis.x + q.y * axis.y + q.z * axis.z, q.w) * 180 / Math.PI;
                return go.name + " turned " + Math.Round((angle + 720) % 360) + "°";
            }
            // Spawned particles are clones of the named prefabs, which Unity names with "(Clone)".
            if (Fighters.Particles.Any(p => go.name == p + "(Clone)")) return "particle " + go.name.Replace("(Clone)", "");
            string click = Kit.Clicks.TryGetValue(go, out var wired) ? " (click " + wired + ")" : "";
            // The label is the button's first child, as Kit.Button builds it. An off button shows
            // "(off)" instead of its wiring.
            if (go.GetComponent<Button>() is Button button)
                return "button \"" + button.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text + "\"" + (button.interactable ? click : " (off)");
            // Checked before "Health", since every "...SuperHealth" tag also ends with "Health".
            if (go.tag.EndsWith("SuperHealth")) return go.tag + " (super ready)";
            if (go.tag.EndsWith("Health") || go.tag.EndsWith("SuperBar"))
                return go.tag + " " + Math.Round(go.transform.localScale.x * 100) + "%";
            if (go.GetComponent<Player2Select>() is Player2Select cursor)
                return !Menu.pvp ? null : "player 2 cursor: " + cursor.characterButtons[cursor.currentRow * 7 + cursor.currentCol].name;
            // From here on, children are listed under the object.
            descend = true;
            if (go.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) return go.name + ": \"" + text.text + "\"";
            if (go.GetComponent<TMP_InputField>() is TMP_InputField input) return go.name + ": input \"" + input.text + "\"";
            if (go.GetComponent<Slider>() is Slider slider) return go.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture);
            if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
                return go.name + ": \"" + (dropdown.options.Count > 0 ? dropdown.options[dropdown.value].text : "") + "\" of " + dropdown.options.Count;
            // Only playing sources are listed. A volume of 0.5 adds "at 50%"; full volume adds
            // nothing.
            if (go.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying) return go.name + " plays \"" + audio.clip?.name + "\"" + (audio.volume < 1 ? " at " + Math.Round(audio.volume * 100) + "%" : "");
            if (Kit.Panels.Contains(go)) return "panel " + go.name;
            if (go.name.Contains("VictoryPoint")) return go.name + " (round won)";
            return null;
        }

        /// <summary>
        /// One decimal, invariant culture, for example (1.0, 0.0, -2.5).
        /// </summary>
        static string Where(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", p.x, p.y, p.z);

        // A fighter: its state, its colour when it is not its own, the effects showing on it, what its head looks at.
        static string Fighter(GameObject go)
        {
            var looks = go.GetComponent<PlayerCharacteristics>();
            var animator = go.GetComponent<Animator>();
            string line = go.tag + " " + looks.characterName + ": " + animator.CurrentState;
            // Takes the first mesh whose first material is not pure white in r, g and b; alpha is
            // not compared. It is printed through Where, so each channel has one decimal.
            var colour = looks.playerMeshObjects.Select(m => m.GetComponent<SkinnedMeshRenderer>().sharedMaterials[0].color)
                .Select(c => (Color?)c).FirstOrDefault(c => c.Value.r != 1 || c.Value.g != 1 || c.Value.b != 1);
            if (colour is Color c) line += ", recoloured " + Where(new Vector3(c.r, c.g, c.b));
            var shown = go.GetComponent<ShowParticleAndWeapon>();
            var effects = new[] { looks.meshEffect, shown.leftHandParticle, shown.rightHandParticle, shown.leftFootParticle, shown.rightFootParticle,
                shown.specialMoveParticle, shown.superAttackParticle, shown.weapon }.Where(e => e.activeInHierarchy).Select(e => e.name).ToArray();
            if (effects.Length > 0) line += ", shows " + string.Join(" and ", effects);
            // the other fighter nearest to where its head looks (the winner stands at player 1's point)
            if (animator.lookAtWeight > 0 && Engine.Components<PlayerController>().Where(p => p.gameObject != go)
                .OrderBy(p => Vector3.Distance(p.transform.position + Vector3.up * 1.5f, animator.lookAtPosition)).FirstOrDefault() is PlayerController target)
                line += ", looks at " + target.tag;
            return line;
        }

        // The other online player's part, as it reaches us through the cloud.
        void Other(string rest)
        {
            var parts = rest.Split(' ', 2);
            string argument = parts.Length > 1 ? parts[1] : "";
            switch (parts[0])
            {
                case "open": PhotonCloud.OpenRoom(argument); break;
                case "join": PhotonCloud.JoinOurRoom(argument); break;
                case "leave": PhotonCloud.LeaveOurRoom(); break;
                case "drop": PhotonCloud.Drop(); break;
                case "stage": PhotonCloud.LoadLevel(argument); break;
                // Indexes Fighters.Prefabs; a bad index throws and is reported by Execute.
                case "spawn": Spawn(int.Parse(argument, CultureInfo.InvariantCulture)); break;
                case "hit":
                    if (View(argument) is PhotonView box) Hit(box);
                    else print("no view " + argument);
                    break;
                case "rpc":
                    var rpc = argument.Split(' ');
                    // "rpc VIEW METHOD ARGS...": every argument is passed as a string. Fewer than
                    // two words throws and is reported.
                    if (View(rpc[0]) is PhotonView view) PhotonCloud.Rpc(view, rpc[1], rpc.Skip(2).Cast<object>().ToArray());
                    else print("no view " + rpc[0]);
                    break;
                default: print("unknown: other " + parts[0]); break;
            }
            // A frame always follows, even after an unknown subcommand, so what the other side did
            // shows here.
            Engine.Frame();
        }

        // The other player's view of that name: its own objects first, then the scene's.
        static PhotonView View(string name) =>
            Engine.Components<PhotonView>().Where(v => v.name == name && v.Owner == PhotonCloud.Other)
                .Concat(Engine.Components<PhotonView>().Where(v => v.name == name && v.Owner == null)).FirstOrDefault();

        // Its fighter at its start point, tagged by its own RPC.
        static void Spawn(int character)
        {
            // The other player takes the side we are not: player 2 when we are the server.
            string side = PhotonLobby.IamTheServer ? "2" : "1";
            var start = GameObject.FindGameObjectWithTag("P" + side + "StartPoint").transform.position;
            var fighter = PhotonCloud.Spawn(Fighters.Prefabs[character].name, start, Quaternion.identity);
            PhotonCloud.Rpc(fighter.GetComponent<PhotonView>(), "SetPlayer" + side + "TagOnline");
        }

        // Its hitbox touched our fighter on its machine. Its attack plays here too (synced); its copy, where the
        // attack sets the hitbox up, runs the hit and sends for All what that decides from our fighter's state.
        static void Hit(PhotonView box)
        {
            // The hitbox's grandparent carries the attacking fighter's PhotonView, and the box's
            // name chooses the attack state.
            PhotonCloud.Rpc(box.transform.parent.parent.GetComponent<PhotonView>(), "PlayAnimationOnlineOffline", Fighters.AttackState(box.name));
            PhotonCloud.AsOther(() =>
            {
                // The box must be active and set up by Start before the RPC. It is turned off
                // again afterwards, as it is outside an attack.
                box.gameObject.SetActive(true);
                box.gameObject.SendMessage("Start");
                PhotonCloud.Rpc(box, "HitBoxHitTheOpponent");
                box.gameObject.SetActive(false);
            });
        }
    }
}
