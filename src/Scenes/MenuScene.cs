using UnityEngine;

namespace Scenes
{
    /// <summary>The menu: the main camera and the menu's UI.</summary>
    public static class MenuScene
    {
        public static void Build()
        {
            var camera = SceneKit.Make<Camera>("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            SceneKit.On(camera);
        }
    }
}
