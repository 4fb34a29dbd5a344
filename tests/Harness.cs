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
            foreach (var type in typeof(Menu).Assembly.GetTypes())
            {
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                type.TypeInitializer?.Invoke(null, null);
            }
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
    }
}
