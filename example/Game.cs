// Unity's part at start-up: the prefabs and the build settings' scenes, the saved preferences, then the
// first scene.
using System;
using System.Linq;
using UnityEngine;

namespace Example
{
    public static class Game
    {
        public static void Boot(string prefsFile, Action<string> output)
        {
            Engine.Output = output;
            AudioSource.OneShotPlayed = clip => output?.Invoke("sound " + clip.name);
            PlayerPrefs.Load(prefsFile);
            Fighters.Build();
            Engine.RegisterScene("Start Scene", Kit.Scene(MenuScenes.StartScene));
            Engine.RegisterScene("Menu", Kit.Scene(MenuScenes.Menu));
            Engine.RegisterScene("History", Kit.Scene(MenuScenes.History));
            foreach (var stage in Stages.Names.Append(Stages.Training).Append(Stages.Final))
                Engine.RegisterScene(stage, Kit.Scene(() => Stages.Build(stage)));
            Engine.Start("Start Scene");
            Engine.Frame();
        }
    }
}
