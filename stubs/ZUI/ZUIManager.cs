// Stand-in for the ZUI asset (menus and popups of a Unity UI): opens and closes the scene's menu
// and popup objects by name, keeping the stack of open popups and the menu history; Escape goes
// back while EscIsBack is on. An element raises OnShow / OnHide when it turns visible / hidden
// (the events a scene wires in the inspector).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class ZUIElementBase : MonoBehaviour
{
    public bool Visible => gameObject.activeSelf;
    public UnityEngine.Events.UnityEvent OnShow = new UnityEngine.Events.UnityEvent(), OnHide = new UnityEngine.Events.UnityEvent();
    public void ChangeVisibility(bool visible) => ChangeVisibility(visible, false);
    public virtual void ChangeVisibility(bool visible, bool trivial)
    {
        bool changed = visible != Visible;
        gameObject.SetActive(visible);
        if (changed) (visible ? OnShow : OnHide).Invoke();
    }
    public void SwitchVisibility() => ChangeVisibility(!Visible);
}
public class Menu : ZUIElementBase { }
public class Popup : ZUIElementBase { }
public class UIElementsGroup : ZUIElementBase { }

public class ZUIManager : MonoBehaviour
{
    static ZUIManager instance;
    public static ZUIManager Instance
    {
        get { if (instance == null) instance = FindObjectOfType<ZUIManager>(); return instance; }
    }

    public bool EscIsBack = true;
    public Menu CurActiveMenu;
    readonly List<Popup> openPopups = new List<Popup>();
    readonly Stack<Menu> menuHistory = new Stack<Menu>();

    /// <summary>The popups open now, the last opened last.</summary>
    public IReadOnlyList<Popup> OpenPopups => openPopups;


    void Awake() { instance = this; }

    void Update()
    {
        if (EscIsBack && Input.GetKeyDown(KeyCode.Escape)) Back();
    }

    static IEnumerable<T> All<T>() where T : Component =>
        Engine.Roots().SelectMany(r => r.GetComponentsInChildren<T>(true));

    static T Named<T>(string name) where T : ZUIElementBase
    {
        var element = All<T>().FirstOrDefault(e => e.name == name);
        if (element == null) Debug.LogError($"ZUI: no {typeof(T).Name} named '{name}'");
        return element;
    }

    public void OpenMenu(string name) => OpenMenu(Named<Menu>(name));
    public void OpenMenu(Menu menu)
    {
        if (menu == null || menu == CurActiveMenu) return;
        if (CurActiveMenu != null)
        {
            menuHistory.Push(CurActiveMenu);
            CurActiveMenu.ChangeVisibility(false);
        }
        CurActiveMenu = menu;
        menu.ChangeVisibility(true);
    }

    public void OpenPopup(string name) => OpenPopup(Named<Popup>(name));
    public void OpenPopup(Popup popup)
    {
        if (popup == null) return;
        openPopups.Remove(popup);
        openPopups.Add(popup);
        popup.ChangeVisibility(true);
    }

    public void ClosePopup()
    {
        openPopups.RemoveAll(p => p == null || !p.Visible);
        if (openPopups.Count > 0) ClosePopup(openPopups[openPopups.Count - 1]);
    }
    public void ClosePopup(string name) => ClosePopup(Named<Popup>(name));
    public void ClosePopup(Popup popup)
    {
        if (popup == null) return;
        openPopups.Remove(popup);
        popup.ChangeVisibility(false);
    }

    /// <summary>Closes the top popup, else returns to the previous menu.</summary>
    public void Back()
    {
        openPopups.RemoveAll(p => p == null || !p.Visible);
        if (openPopups.Count > 0) { ClosePopup(); return; }
        if (menuHistory.Count == 0) return;
        var previous = menuHistory.Pop();
        CurActiveMenu?.ChangeVisibility(false);
        CurActiveMenu = previous;
        previous.ChangeVisibility(true);
    }
}
