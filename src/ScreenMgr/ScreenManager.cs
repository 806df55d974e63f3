using System.Collections.Generic;
using UnityEngine;

namespace ScreenMgr
{
    /// <summary>A screen: shown active, then OnAnimationIn; hidden by OnAnimationOut, inactive at its end.</summary>
    public class BaseScreen : MonoBehaviour
    {
        public virtual void OnAnimationIn() => OnAnimationInEnd();
        public virtual void OnAnimationOut() => OnAnimationOutEnd();
        protected void OnAnimationInEnd() { }
        protected void OnAnimationOutEnd() => gameObject.SetActive(false);
    }

    /// <summary>
    /// The overlay screens over the default one. Show opens a screen over those open (it becomes
    /// Current); Hide closes the one opened first; HideAllAndShow closes all but the one given.
    /// </summary>
    public class ScreenManager : MonoBehaviour
    {
        public BaseScreen defaultScreen;
        readonly List<BaseScreen> open = new List<BaseScreen>();

        public BaseScreen Current => open.Count > 0 ? open[open.Count - 1] : defaultScreen;

        public void Show(BaseScreen screen)
        {
            open.Remove(screen);
            open.Add(screen);
            Open(screen);
        }

        public void Hide()
        {
            if (open.Count == 0) return;
            open[0].OnAnimationOut();
            open.RemoveAt(0);
        }

        public void HideAllAndShow(BaseScreen screen)
        {
            foreach (var s in open)
                if (s != screen) s.OnAnimationOut();
            open.Clear();
            if (screen != defaultScreen) open.Add(screen);
            Open(screen);
        }

        static void Open(BaseScreen screen)
        {
            screen.gameObject.SetActive(true);
            screen.OnAnimationIn();
        }
    }
}
