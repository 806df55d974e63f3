// Stand-in for the Unity UI Extensions horizontal scroll snap: a paged scroll view whose pages are
// the children of its ScrollRect's content (or, without one, of this object). It keeps the page
// shown, which it moves to StartingScreen at Start; it draws and scrolls nothing.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public int StartingScreen;
        public int CurrentPage { get; private set; }

        int Pages
        {
            get
            {
                var scroll = GetComponent<ScrollRect>();
                return (scroll != null && scroll.content != null ? scroll.content : transform).childCount;
            }
        }

        void Start() => GoToScreen(StartingScreen);

        public void GoToScreen(int screenIndex)
        {
            if (screenIndex >= 0 && screenIndex < Pages) CurrentPage = screenIndex;
        }

        public void NextScreen() => GoToScreen(CurrentPage + 1);
        public void PreviousScreen() => GoToScreen(CurrentPage - 1);
    }
}
