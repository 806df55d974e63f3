/*
 * Registers each scene name the game can load with the method that builds it: boot, menu, loading,
 * twenty level slots and the result scenes.
 */
using UnityEngine;

namespace Scenes
{
    /// <summary>The scenes the game loads by name, each with its builder.</summary>
    public static class SceneRegistry
    {
        public static void RegisterAll()
        {
            Engine.RegisterScene(BootScene.Name, BootScene.Build);
            Engine.RegisterScene("Menu", MenuScene.Build);
            Engine.RegisterScene("Loading", PlayScene.Loading);
            for (int n = 1; n <= 20; n++)
            {
                // A level number with its own entry in PlayScene.Levels uses that builder, and any
                // other uses the shared PlayScene.Build; for example, if Levels has no 7, "Level7"
                // gets PlayScene.Build.
                Engine.RegisterScene("Level" + n, PlayScene.Levels.TryGetValue(n, out var build) ? build : PlayScene.Build);
            }
            ResultScenes.Register();
        }
    }
}
