/*
 * Shows a frame-rate counter that survives scene loads. Frames are counted and averaged over
 * windows of f_UpdateInterval real seconds, and the label is updated from a cache of number
 * strings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

    public class ShowFPS : MonoBehaviour
    {
        /// <summary>
        /// Shared by all copies so only the first one is kept.
        /// </summary>
        private static bool isInstance = false;
        public float f_UpdateInterval = 0.5F;
        private float f_LastInterval;
        private int i_Frames;
        private float f_Fps;
        private int halfScrH;
        private int size;
        private int size2;
        public Text text;
        private string format = "00";
        static Dictionary<int, string> _intStrings = new Dictionary<int, string>();


        void Start()
        {
            if (isInstance)
            {
                // Destroy takes effect at the end of the frame, so the lines below still run on
                // this copy.
                Destroy(gameObject);
            }
            isInstance = true;
            DontDestroyOnLoad(gameObject);
            f_LastInterval = Time.realtimeSinceStartup;
            i_Frames = 0;
            halfScrH = Screen.height / 2;
            size = Screen.height / 10;
            size2 = size * 2;
        }

        void Update()
        {
           
            ++i_Frames;

            if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
            {
                // Frames divided by the real time elapsed. For example, 30 frames over 0.5 s gives
                // 60.
                f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
                i_Frames = 0;
                f_LastInterval = Time.realtimeSinceStartup;
                text.text = GetIntString(Mathf.RoundToInt(f_Fps));
            }
        }
        /// <summary>
        /// Caches each integer's string so repeated values do not allocate a new string on each
        /// update.
        /// </summary>
        public static string GetIntString(int number)
        {
            if (!_intStrings.ContainsKey(number))
            {
                _intStrings[number] = number.ToString();
            }
            return _intStrings[number];
        }

    }
