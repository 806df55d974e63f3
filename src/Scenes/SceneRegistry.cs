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
            ResultScenes.Register();
        }
    }
}
