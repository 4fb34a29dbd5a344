// The fighter prefabs (characters 0 to 13, 13 the final boss, and the training maniquin), built in code as
// the Unity prefabs hold them: every component and child that the scripts reach, with plain data (names,
// attack and hitbox timings, damage, hit animations, tutorial IDs). Meshes, particles and sounds are
// blank placeholders.
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using static Example.Kit;

namespace Example
{
    public static class Fighters
    {
        /// <summary>
        /// Within this file only name is read, as the fighter prefab's name; the other fields are
        /// kept as text, with "?" for an unknown age.
        /// </summary>
        public record Character(string name, string style, string age, string height, string weight, string history);

        /// <summary>
        /// The array index is the character's number: Build uses it as the image position and for
        /// the weapon choice, and the HUD image lists in Stages.Build follow the same order, so
        /// reordering entries renumbers the characters.
        /// </summary>
        public static readonly Character[] Characters =
        {
            new("Kenji", "Karate", "27", "1.78", "76", "Kenji left his dojo to prove that its old forms still win."),
            new("Mara", "Capoeira", "24", "1.68", "58", "Mara fights to buy back the square where she learned to dance."),
            new("Dante", "Boxing", "31", "1.85", "90", "Dante never lost a fight in the ring; the tournament is his next one."),
            new("Lin", "Kung Fu", "22", "1.62", "52", "Lin follows the trail of the master who vanished before the tournament."),
            new("Rook", "Wrestling", "35", "1.93", "118", "Rook wants one last title before his knees give out."),
            new("Sasha", "Sambo", "29", "1.74", "66", "Sasha was sent to bring back what the organisers stole."),
            new("Bruno", "Street fighting", "26", "1.80", "84", "Bruno fights for the prize money and owes all of it already."),
            new("Yuki", "Aikido", "33", "1.65", "55", "Yuki turns every attack against its owner."),
            new("Tariq", "Muay Thai", "28", "1.77", "72", "Tariq carries his village's hopes in both fists."),
            new("Elena", "Taekwondo", "23", "1.70", "57", "Elena kicks faster than most people blink."),
            new("Viktor", "Systema", "40", "1.82", "88", "Viktor once guarded the man behind the tournament."),
            new("Ayo", "Dambe", "25", "1.88", "86", "Ayo brings the old fighting ways of his family to the world."),
            new("Nadia", "Krav Maga", "30", "1.72", "63", "Nadia is here to end the tournament, not to win it."),
            new("X9", "Unknown", "?", "2.05", "140", "The one behind it all waits at the end."),
        };

        // The controller's states: every state that the scripts play or ask for.
        static readonly string[] States =
        {
            "Intro", "Victory", "WalkFoward", "WalkBackward", "WalkLeft", "WalkRight", "BackInPlace", "Run", "DashLeft", "DashRight",
            "DashBack", "DashBackInPlace", "Block", "CrouchBlock", "BlockReact", "BlockReact2", "BlockBreak", "LightPunch", "LightKick",
            "CrouchLightPunch", "CrouchLightKick", "CrouchPunch", "CrouchKick", "Punch1", "Punch2", "Punch3", "Punch4", "Kick1", "Kick2",
            "SpecialMove1", "SpecialMove2", "SpecialMove3", "SpecialMove4", "SpecialMove5", "SpecialMove6", "SpecialMove7", "SpecialMove8",
            "SpecialMove9", "SpecialMove10", "SpecialMove11", "SpecialMove12", "FinishUp", "FinishDown", "FlyingKick", "FlyingPunch",
            "Super", "SuperAttack", "SuperConfirm", "ThrowAttempt", "ThrowConfirm", "ThrowReaction", "Hit1", "Hit2", "Hit3", "Hit4", "Hit5",
            "Hit6", "LowHit1", "LowHit2", "LowHit3", "LowHit4", "HeavyHit1", "HeavyHit2", "AirHit", "AirHit1", "AirHit2", "ComboBreakHit",
            "SuperHit", "SuperConfirmHit", "AirSuperHit", "WallBounce", "Die", "WakeUp1", "WakeUp2", "WakeUp3", "StayDown",
            "PunchFinish", "KickFinish",
        };

        // States in which the fighter lies on the ground: its hips come down to the floor.
        static readonly string[] Falls = { "HeavyHit1", "HeavyHit2", "AirHit", "AirHit1", "AirHit2", "ComboBreakHit", "SuperConfirmHit", "LowHit4" };

        // Each attack: its name in HitBoxManager, the hit it gives, its damage, its height, its tutorial ID, the
        // tag of a low or an overhead attack, its hitboxes (a launcher has one: its AirHit on a fighter that is
        // already reeling is a combo break).
        record Attack(string field, string hit, float damage, float height, int tutorialId, string tag = "Untagged", int boxes = 1);

        /// <summary>
        /// Every field, with "Box" appended and passed through AttackState, names a state in States
        /// (for example "specialMove6" -&gt; "SpecialMove6", "throw" -&gt; "ThrowAttempt"), which
        /// Fighter relies on when it sets that state's length. Tutorial ID 0 goes to the three
        /// follow-up attacks superAttack, superConfirm and throwConfirm; the highest ID is 30, the
        /// throw.
        /// </summary>
        static readonly Attack[] Attacks =
        {
            new("lightPunch", "Hit1", 0.04f, 1.4f, 1), new("lightKick", "Hit2", 0.05f, 1.0f, 2),
            new("crouchLightPunch", "LowHit1", 0.04f, 0.6f, 3), new("crouchLightKick", "LowHit2", 0.05f, 0.3f, 4, "LowAttackBox"),
            new("crouchPunch", "LowHit3", 0.07f, 0.6f, 5), new("crouchKick", "LowHit4", 0.08f, 0.3f, 6, "LowAttackBox"),
            new("punch1", "Hit1", 0.05f, 1.4f, 7), new("punch2", "Hit2", 0.05f, 1.4f, 8, boxes: 2), new("punch3", "Hit3", 0.06f, 1.4f, 9),
            new("punch4", "HeavyHit1", 0.1f, 1.4f, 10), new("kick1", "Hit4", 0.07f, 1.0f, 11), new("kick2", "HeavyHit2", 0.1f, 1.0f, 12),
            new("specialMove1", "Hit5", 0.03f, 1.2f, 13, boxes: 5), new("specialMove2", "AirHit", 0.08f, 1.6f, 14),
            new("specialMove3", "HeavyHit1", 0.03f, 1.2f, 15, boxes: 5), new("specialMove4", "Hit6", 0.03f, 1.2f, 16, boxes: 5),
            new("specialMove5", "AirHit", 0.08f, 1.6f, 17), new("specialMove6", "HeavyHit2", 0.03f, 1.0f, 18, "UpAttackBox", 5),
            new("specialMove7", "Hit5", 0.03f, 1.0f, 19, boxes: 5), new("specialMove8", "AirHit", 0.08f, 1.6f, 20),
            new("specialMove9", "HeavyHit1", 0.03f, 1.0f, 21, "UpAttackBox", 5), new("specialMove10", "Hit6", 0.03f, 1.0f, 22, boxes: 5),
            new("specialMove11", "AirHit", 0.08f, 1.6f, 23), new("specialMove12", "HeavyHit2", 0.03f, 1.0f, 24, boxes: 5),
            new("finishUp", "AirHit", 0.08f, 1.6f, 25), new("finishDown", "HeavyHit2", 0.03f, 1.0f, 26, boxes: 5),
            new("flyingKick", "HeavyHit1", 0.1f, 1.2f, 27), new("flyingPunch", "HeavyHit1", 0.1f, 1.4f, 28),
            new("super", "SuperHit", 0.1f, 1.2f, 29), new("superAttack", "Hit3", 0.04f, 1.2f, 0, boxes: 5),
            new("superConfirm", "SuperConfirmHit", 0.2f, 1.2f, 0), new("throw", "ThrowReaction", 0.08f, 1.2f, 30),
            new("throwConfirm", "HeavyHit2", 0.05f, 1.2f, 0),
        };

        // The particle prefabs that PlayerParticleManager spawns.
        public static readonly string[] Particles = { "hitParticle1", "hitParticle2", "hitParticle3", "blockParticle", "wallBounceParticle", "downParticle" };

        /// <summary>
        /// Filled by Build in character order, so index i is Characters[i]; Build clears it first,
        /// so running Build again replaces the list rather than appending to it.
        /// </summary>
        public static readonly List<GameObject> Prefabs = new List<GameObject>();
        /// <summary>
        /// The training dummy is kept out of Prefabs and Resources; Stages.Build hands it to
        /// TrainingMode directly.
        /// </summary>
        public static GameObject Maniquin;

        // Builds the prefabs and puts them in Resources under the names that OnlineSpawner.playersName uses.
        public static void Build()
        {
            // One prefab per particle name, built once and shared by every fighter's
            // PlayerParticleManager.
            var particles = Particles.ToDictionary(n => n, n => Engine.BuildPrefab(() => Obj(n)));
            Prefabs.Clear();
            for (int i = 0; i < Characters.Length; i++)
            {
                // Even indices carry a weapon: 0, 2, ... 12, which is seven characters; X9 at
                // index 13 has none.
                var prefab = Engine.BuildPrefab(() => Fighter(Characters[i].name, i, particles, hasWeapon: i % 2 == 0));
                Prefabs.Add(prefab);
                // Registered under the prefab's own name, the same string that Stages.Build gives
                // OnlineSpawner in playersName.
                Resources.Add(prefab.name, prefab);
            }
            // The dummy's image position is Characters.Length, 14. That is the index its image
            // gets in Stages.Build, which appends the Maniquin's name after the 14 prefab names.
            Maniquin = Engine.BuildPrefab(() => Fighter("Maniquin", Characters.Length, particles, hasWeapon: false));
        }

        /// <summary>
        /// imagePosition indexes the HUD's player image lists. particles must hold an entry for
        /// each public field of PlayerParticleManager, because the lookup below uses the dictionary
        /// indexer, which throws on a missing key.
        /// </summary>
        static GameObject Fighter(string name, int imagePosition, Dictionary<string, GameObject> particles, bool hasWeapon)
        {
            var root = Obj(name);
            var t = root.transform;
            // The hip object starts 0.9 above the root. Its trigger sphere (radius 0.15, added at
            // the end) then spans 0.75 to 1.05, clear of the stage ground whose top is at y 0. It
            // reaches the ground only in the Falls poses at 0.1, where it spans -0.05 to 0.25.
            var hips = Obj("GroundCollider", t).At(0, 0.9f, 0);

            var animator = root.Add<Animator>();
            animator.SetStates(States);
            foreach (var fall in Falls) animator.SetPose(fall, hips.transform, new Vector3(0, 0.1f, 0));
            animator.SetLength("Intro", 1.5f);
            animator.SetLength("Victory", 4f);
            // The Falls states and six further knock-down or stagger states all last 1.2 s; every
            // other state keeps the length the animator gives it.
            foreach (var heavy in Falls.Concat(new[] { "Die", "SuperHit", "AirSuperHit", "WallBounce", "BlockBreak", "ThrowReaction" }))
                animator.SetLength(heavy, 1.2f);

            root.Add<PlayerController>();
            var boxes = root.Add<HitBoxManager>();
            var sounds = root.Add<PlayerSoundManager>();
            root.Add<AudioSource>();
            // Each public AudioClip field of PlayerSoundManager gets a placeholder clip named
            // after the field, so a new clip field is filled with no change here.
            foreach (var field in typeof(PlayerSoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
                field.SetValue(sounds, Clip(field.Name));
            root.Add<PlayerParticleManager>(p =>
            {
                // Unlike the sound loop, this fills every public field whatever its type, so each
                // public field of PlayerParticleManager needs a matching name in Particles.
                foreach (var field in typeof(PlayerParticleManager).GetFields()) field.SetValue(p, particles[field.Name]);
            });

            GameObject Point(string pointName, float x, float y, float z) => Obj(pointName, t).At(x, y, z);
            // Each call creates a new material named after the fighter and the mesh, so no two
            // fighters share a material instance.
            GameObject Mesh(string meshName) => Obj(meshName, t).Add<SkinnedMeshRenderer>(r =>
                r.sharedMaterials = new[] { new Material { name = name + " " + meshName } }).gameObject;
            // The same two mesh objects go to both PlayerCharacteristics and ChangePlayerColor.
            var meshes = new[] { Mesh("Body"), Mesh("Head") };
            root.Add<PlayerCharacteristics>(c =>
            {
                c.characterName = name;
                c.characterImagePosition = imagePosition;
                c.introTime1 = 1.5f;
                c.victoryTime = 1f;
                c.cameraSuperAttackPosition = Point("cameraSuperAttackPosition", 0, 1.5f, 2.5f).transform;
                c.cameraSuperPosition = Point("cameraSuperPosition", 1.5f, 1.5f, 2f).transform;
                c.cameraIntroPosition1 = Point("cameraIntroPosition1", 0, 1.6f, 2.2f).transform;
                c.cameraIntroPosition2 = Point("cameraIntroPosition2", 0.8f, 1.2f, 1.8f).transform;
                c.cameraVictoryPosition1 = Point("cameraVictoryPosition1", 0, 1.6f, 2.5f).transform;
                c.cameraVictoryPosition2 = Point("cameraVictoryPosition2", -0.8f, 1.4f, 2f).transform;
                c.playerMeshObjects = meshes;
                // The super-ready effect starts inactive.
                c.meshEffect = Obj("superReadyEffect", t, false);
            });
            root.Add<ArtificialInteligence>();
            root.Add<HealthUpdate>();
            root.Add<ChangePlayerColor>(c =>
            {
                c.objectsToChangeColer = meshes;
                c.newColor = new[] { new Color(0.8f, 0.1f, 0.1f), new Color(0.2f, 0.2f, 0.8f) };
            });
            root.Add<headIK>();
            root.Add<ShowParticleAndWeapon>(s =>
            {
                // hasWeapon comes from the even-index rule in Build; the weapon object is created
                // either way.
                s.hasWeapon = hasWeapon;
                s.leftHandParticle = Obj("leftHandParticle", t);
                s.rightHandParticle = Obj("rightHandParticle", t);
                s.leftFootParticle = Obj("leftFootParticle", t);
                s.rightFootParticle = Obj("rightFootParticle", t);
                s.specialMoveParticle = Obj("specialMoveParticle", t);
                s.superAttackParticle = Obj("superAttackParticle", t);
                s.weapon = Obj("weapon", t);
                // Each of the five lists holds five states, and no state is in two lists.
                // SpecialMove11, SpecialMove12, FlyingPunch, the finishes, SuperConfirm and the
                // throw states are in none of them.
                s.rightHandAnimations = new[] { "LightPunch", "Punch1", "Punch3", "CrouchPunch", "SpecialMove4" };
                s.leftHandAnimations = new[] { "CrouchLightPunch", "Punch2", "Punch4", "SpecialMove5", "SpecialMove6" };
                s.rightFootAnimations = new[] { "LightKick", "Kick1", "CrouchKick", "SpecialMove10", "FlyingKick" };
                s.leftFootAnimations = new[] { "CrouchLightKick", "Kick2", "SpecialMove7", "SpecialMove8", "SpecialMove9" };
                s.weaponAnimations = new[] { "SpecialMove1", "SpecialMove2", "SpecialMove3", "Super", "SuperAttack" };
            });
            // The root's own network views cover its state, animator and transform; each hitbox
            // gets its own PhotonView below.
            root.Add<PhotonView>();
            root.Add<PhotonAnimatorView>();
            root.Add<PhotonTransformViewClassic>();
            root.Add<CapsuleCollider>(c => c.center = new Vector3(0, 1, 0));

            // body boxes per stance
            BoxCollider Body(string boxName, float y, Vector3 size, bool active) =>
                Obj(boxName, t, active).Add<BoxCollider>(b => { b.center = new Vector3(0, y, 0); b.size = size; });
            // Only the standing box starts active. It covers 0 to 2 m in height, crouchBox covers
            // 0 to 1.2 m, and lowBox covers 0 to 0.5 m but is twice as wide at 1.2 m.
            boxes.standBox = Body("standBox", 1, new Vector3(0.6f, 2, 0.6f), true).gameObject;
            boxes.crouchBox = Body("crouchBox", 0.6f, new Vector3(0.6f, 1.2f, 0.6f), false).gameObject;
            boxes.lowBox = Body("lowBox", 0.25f, new Vector3(1.2f, 0.5f, 0.6f), false).gameObject;

            // hitboxes two levels under the root, each appearing a moment into its attack; the attack's state
            // outlasts its move lock by 0.2 s, the window for the next hit of a combo
            var hitboxes = Obj("Hitboxes", t).transform;
            foreach (var attack in Attacks)
            {
                // Every attack gets the same 0.4 s move lock and a first box at 0.15 s; only the
                // box count, height, tag, damage and hit vary between attacks.
                const float moveTime = 0.4f, boxTime = 0.15f;
                // Names such as "punch2Time"; Set skips any name HitBoxManager lacks.
                Set(boxes, attack.field + "Time", moveTime);
                // AttackState("punch2Box") gives "Punch2", so that state lasts 0.6 s.
                animator.SetLength(AttackState(attack.field + "Box"), moveTime + 0.2f);
                for (int n = 1; n <= attack.boxes; n++)
                {
                    // The first box carries no number and later ones are numbered from 2:
                    // punch2Box, then punch2Box2.
                    string suffix = n == 1 ? "" : n.ToString();
                    // Hitboxes start inactive, 0.8 m in front of the fighter at the attack's
                    // height, and carry the attack's tag (LowAttackBox, UpAttackBox or Untagged).
                    var box = Obj(attack.field + "Box" + suffix, hitboxes, false, attack.tag).At(0, attack.height, 0.8f);
                    box.Add<BoxCollider>(b => { b.isTrigger = true; b.size = Vector3.one * 0.5f; });
                    box.Add<HitBox>(h =>
                    {
                        h.damage = attack.damage;
                        h.hitAnimation = attack.hit;
                        h.hitBoxID = attack.tutorialId;
                    });
                    box.Add<PhotonView>();
                    Set(boxes, attack.field + "Box" + suffix, box);
                    // The boxes of a multi-hit attack appear 0.05 s apart. For five boxes that is
                    // 0.15, 0.20, 0.25, 0.30 and 0.35 s, all before the 0.4 s move lock ends.
                    Set(boxes, attack.field + "BoxTime" + suffix, boxTime + 0.05f * (n - 1));
                }
            }

            // A trigger spanning 0.5 to 1.5 m in height, placed 0.8 m behind the fighter, opposite
            // the hitboxes' +0.8.
            Obj("WallBounce", t).At(0, 1, -0.8f).Add<WallBounce>().gameObject.Add<BoxCollider>(b =>
            {
                b.isTrigger = true;
                b.size = new Vector3(0.6f, 1, 0.6f);
            });
            // The ground sensor points back to its fighter root.
            hips.Add<GroundCollider>(g => g.player = root);
            hips.Add<SphereCollider>(s => { s.isTrigger = true; s.radius = 0.15f; });
            return root;
        }

        // The attack state that a hitbox belongs to ("kick2Box2" -> "Kick2", "throwBox" -> "ThrowAttempt").
        public static string AttackState(string box)
        {
            // The cut is at the last "Box", so a numbered box such as "specialMove1Box5" still
            // yields "specialMove1". For a name without "Box", LastIndexOf returns -1 and
            // Substring throws.
            string field = box.Substring(0, box.LastIndexOf("Box"));
            // Only throw is renamed; every other field just gets its first letter upper-cased.
            return field == "throw" ? "ThrowAttempt" : char.ToUpper(field[0]) + field.Substring(1);
        }

        // Sets an inspector value of HitBoxManager by its field name, where the field exists.
        static void Set(HitBoxManager manager, string field, object value) => typeof(HitBoxManager).GetField(field)?.SetValue(manager, value);
    }
}
