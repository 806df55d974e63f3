// Stand-in for UnityEngine.Input: the host (or a test) sets the pointer, touches and keys for one
// frame; the state is read by the scripts during that frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
    }
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown, mouseUp;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touchList.Count;
        public static Touch[] touches => touchList.ToArray();
        public static Touch GetTouch(int index) => touchList[index];
        public static bool GetMouseButton(int b) => b == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int b) => b == 0 && mouseDown;
        public static bool GetMouseButtonUp(int b) => b == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode k) => keysDown.Contains(k);
        public static bool GetButtonDown(string name) => name == "Cancel" && keysDown.Contains(KeyCode.Escape) || name == "Submit" && keysDown.Contains(KeyCode.Return);
        public static Vector3 acceleration => Vector3.zero;

        // ---- stand-in input, set for one frame ----
        static Vector2 lastTouch;
        /// <summary>The finger goes down at a screen point (mouse button 0 and touch 0 together).</summary>
        public static void Press(Vector2 screen) => Pointer(screen, TouchPhase.Began);
        /// <summary>The held finger moves to a screen point.</summary>
        public static void Drag(Vector2 screen) => Pointer(screen, mouseHeld ? TouchPhase.Moved : TouchPhase.Began);
        /// <summary>The finger lifts.</summary>
        public static void Release()
        {
            if (!mouseHeld) return;
            mouseHeld = false; mouseUp = true;
            if (mouseDown) { releaseNext = true; return; } // a tap: its one frame is the touch's Began
            touchList.Clear();
            touchList.Add(new Touch { position = lastTouch, phase = TouchPhase.Ended });
            releaseNext = true;
        }
        static bool releaseNext;
        static void Pointer(Vector2 screen, TouchPhase phase)
        {
            var delta = phase == TouchPhase.Began ? Vector2.zero : screen - lastTouch;
            mouseDown = phase == TouchPhase.Began;
            mouseHeld = true;
            mousePosition = screen;
            touchList.Clear();
            touchList.Add(new Touch { position = screen, deltaPosition = delta, phase = phase, deltaTime = Time.unscaledDeltaTime });
            lastTouch = screen;
        }
        public static void PressKey(KeyCode k) => keysDown.Add(k);

        /// <summary>End of a frame: one-frame states clear; a held finger becomes stationary.</summary>
        public static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = mouseUp = false;
            if (releaseNext) { touchList.Clear(); releaseNext = false; }
            for (int i = 0; i < touchList.Count; i++)
            {
                var t = touchList[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                touchList[i] = t;
            }
        }
        static Input() { Engine.FrameEnded += EndFrame; }
    }
}
