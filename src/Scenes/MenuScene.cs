using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// The menu: the main camera, the event system, ZUI and the "Canvas" with the menu's UI. Each
    /// part of the menu adds its panels in its own file (BuildShop, BuildOnline) before the canvas
    /// is activated.
    /// </summary>
    public static partial class MenuScene
    {
        /// <summary>The menu's canvas, built inactive and activated last.</summary>
        static Transform canvas;

        public static void Build()
        {
            var camera = SceneKit.Make<Camera>("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            SceneKit.On(camera);
            SceneKit.On(SceneKit.Make<EventSystem>("EventSystem"));
            SceneKit.On(SceneKit.Make<ZUIManager>("ZUIManager"));

            var root = SceneKit.Make<Canvas>("Canvas");
            SceneKit.Add<CanvasScaler>(root.gameObject);
            SceneKit.Add<GraphicRaycaster>(root.gameObject);
            canvas = root.transform;
            BuildMenu();
            BuildShop();
            BuildOnline();
            SceneKit.On(root);
        }

        static void BuildMenu()
        {
        }

        static partial void BuildShop();
        static partial void BuildOnline();
    }
}
