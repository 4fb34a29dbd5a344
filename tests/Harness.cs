// A fresh start of the game for each test, driven with the example's own commands and scene builders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class Harness : IDisposable
    {
        // The game's static fields as a new process has them.
        static readonly List<(FieldInfo field, object value)> statics = typeof(Menu).Assembly.GetTypes()
            .Where(t => !t.ContainsGenericParameters)
            .SelectMany(t =>
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly);
            })
            .Select(f => (f, f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null))).ToList();

        protected readonly string prefsFile = Path.GetTempFileName();
        protected readonly List<string> screen = new List<string>();
        Commands commands;

        protected Harness()
        {
            File.Delete(prefsFile);
            Start();
        }

        // A new start of the program: fresh statics, the saved preferences read back, the title scene.
        protected void Start()
        {
            Engine.Reset();
            foreach (var (field, value) in statics) field.SetValue(null, value is Array a ? a.Clone() : value);
            UnityEngine.Random.InitState(1);
            Game.Boot(prefsFile, null);
            commands = new Commands(screen.Add);
        }

        public void Dispose() => File.Delete(prefsFile);

        // Runs the player's commands, one a line.
        protected void Do(params string[] lines)
        {
            foreach (var line in lines) commands.Execute(line);
        }

        protected string Show()
        {
            screen.Clear();
            Do("show");
            return string.Join("\n", screen);
        }

        protected static T Find<T>(string name) where T : Component =>
            Engine.Components<T>().First(c => c.name == name);

        protected static GameObject Object(string name) => Find<Transform>(name).gameObject;

        protected static bool Active(string name) => Engine.Components<Transform>().Any(t => t.name == name && t.gameObject.activeInHierarchy);

        protected static T Script<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

        protected static GameObject P1 => GameObject.FindGameObjectWithTag("Player1");
        protected static GameObject P2 => GameObject.FindGameObjectWithTag("Player2");
        protected static string State(GameObject fighter) => fighter.GetComponent<Animator>().CurrentState;
        protected static float Bar(string tag) => GameObject.FindGameObjectWithTag(tag).transform.localScale.x;
        protected static void SetBar(string tag, float x) => GameObject.FindGameObjectWithTag(tag).transform.localScale = new Vector3(x, 1, 1);

        // Quick match against the CPU on the first stage.
        protected void QuickMatch(int player1, int player2, string difficulty = "3") =>
            Do("press Submit", "wait 1", "click Menu.MainMenuToOffline", "click Menu.OfflineToVSBattle", "click Menu.VSBattleToDifficult",
                "click Menu.SetDifficult " + difficulty, "click CharacterSelect.SelectCharacter " + player1,
                "click CharacterSelect.SelectCharacter " + player2, "click StageSelect.LoadStage 0");

        // Player versus player with two pads; player 2 picks the character under its cursor (5).
        protected void PlayerVersusPlayer(int player1, string pads = "XBOX 360 For Windows;XBOX 360 For Windows") =>
            Do("pads " + pads, "press Submit", "wait 1", "click Menu.MainMenuToOffline", "click Menu.OfflineToVSBattle",
                "click Menu.VSBattleToPVPCharacterSelect", "press Joy2-button 0", "click CharacterSelect.SelectCharacter " + player1, "click StageSelect.LoadStage 0");

        protected void Training(int player1, bool tutorial = false) =>
            Do("press Submit", "wait 1", "click Menu.MainMenuToTrainingModes",
                tutorial ? "click Menu.TrainingModesToTuturialTraingCharacterSelect" : "click Menu.TrainingModesToFreeTraingCharacterSelect",
                "click CharacterSelect.SelectCharacter " + player1);

        // Runs frames until the fighters may act in the next one (after the end of a round, until the next).
        protected void UntilFight()
        {
            for (int i = 0; i < 300 && RoundManager.playersMove; i++) Engine.Frame();
            for (int i = 0; i < 1500 && !RoundManager.playersMove; i++) Engine.Frame();
            Assert.True(RoundManager.playersMove);
        }

        protected static bool Heard(GameObject source, string clip) => source.GetComponent<AudioSource>().oneShots.Any(c => c.name == clip);
    }
}
