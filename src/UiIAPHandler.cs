/*
 * Drives a four-paper flip book of IAP pages, keeping page buttons, arrows and a scroll strip in
 * step with the current page. Awake disables the object unless the book has exactly four papers,
 * four action buttons and at least four IAP entries. OnEnable fills the papers from the player's
 * highest level, or disables every IAP unit when all aircraft are unlocked. It then syncs to the
 * static PageIndex and starts the automatic cycle; OnHide stops it and jumps back to PageIndex.
 * _currentPage and _prePage drive highlight swaps, while _flagStopChange and _disposable end the
 * automatic cycle once the player navigates.
 */
using System;
using DG.Tweening;
using Elite.Data;
using Sirenix.OdinInspector;
using ZenveZa;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(IAPManager))]
public class UiIAPHandler : MonoBehaviour
{
    private MapCamera _mapCam;
    private IAPManager _iapManager;

    public AutoFlip bookFlip;

    [Range(0.1f, 0.5f)]
    public float timeFlipPage = 0.5f;

    [Range(0.05f, 0.25f)]
    public float timeWaitEachPage = 0.2f;

    /// <summary>
    /// Direction of the automatic cycle; reversed at each end.
    /// </summary>
    private bool _dirLeft2Right = true;
    [Range(3f, 10f)]
    public float timeWaitChangePage = 5f;
    /// <summary>
    /// Static, so it holds across enables; when true the book opens on page 0 and cycles
    /// automatically. OnHide clears it.
    /// </summary>
    public static bool AutoChangePage = false;

    /// <summary>
    /// Set by any manual navigation; the running automatic sequence checks it and kills itself.
    /// </summary>
    private bool _flagStopChange;
    private int _maxPage = 1;

    public GameObject[] allIAPPages;
    [Header("UI Elements")]
    [Space(5)]
    public GameObject blocker;
    public ScrollRect scrollView;
    public Button exitBtn;
    public Button previousBtn, nextBtn;
    public Sprite iconSelected, iconDeselected;

    [Space(3)]
    [ListDrawerSettings(HideRemoveButton = true, HideAddButton = true)] public Button[] actionButtons;
    private int _currentPage, _prePage;
    /// <summary>
    /// Handle for the delayed start of the automatic cycle; disposing it cancels the pending delay.
    /// </summary>
    private IDisposable _disposable;

    public static int PageIndex;

    private void Awake()
    {
        _iapManager = GetComponent<IAPManager>();
        // Fixed page count that the checks below and all index clamps rely on.
        _maxPage = 4;

        if (bookFlip.ControledBook.papers.Length != 4)
        {
            Debug.LogError("Always have 4 papers. Plz check out!!");
            gameObject.SetActive(false);
            return;
        }
        if (_maxPage != actionButtons.Length || _iapManager.listIAP.Count < _maxPage)
        {
            Debug.LogError("Action Buttons is only allowed by 4 items or the IAP's Page have less than 4 iap tos show, Always is 4. Plz check out!!");
            gameObject.SetActive(false);
            return;
        }
    }

    private void OnEnable()
    {
        _mapCam = Camera.main.GetComponent<MapCamera>();
        if (EliteNewSingleton<AirCraftHandler>.Instance.IsUnlockAllAircaft())
        {
            DisableAllIAP();
        }
        else
        {
            ChangePageToShow();
        }

        SetSelectedPage();
        OnShow();
    }

    private void Start()
    {
        previousBtn.onClick.AddListener(PrePage);
        nextBtn.onClick.AddListener(NextPage);

        var t1 = previousBtn.gameObject.transform;
        var t2 = nextBtn.gameObject.transform;
        // The arrows bob 7 units outward and back forever, 0.1 s each way.
        var x1 = t1.localPosition.x - 7;
        var x2 = t2.localPosition.x + 7;
        t1.DOLocalMoveX(x1, 0.1f).SetLoops(-1, LoopType.Yoyo);
        t2.DOLocalMoveX(x2, 0.1f).SetLoops(-1, LoopType.Yoyo);

        bookFlip.PageFlipTime = timeFlipPage;
    }

    public void ShowNotes()
    {
        blocker.SetActive(true);
        exitBtn.gameObject.SetActive(true);
    }

    private void SetSelectedPage()
    {
        // An out-of-range index or automatic mode resets to page 0.
        if (PageIndex < 0 || PageIndex >= _maxPage || AutoChangePage)
        {
            PageIndex = 0;
        }
        if (PageIndex == 0)
        {
            previousBtn.gameObject.SetActive(false);
            if (!nextBtn.gameObject.activeSelf)
            {
                nextBtn.gameObject.SetActive(true);
            }
        }
        else if (PageIndex == _maxPage - 1)
        {
            nextBtn.gameObject.SetActive(false);
            if (!previousBtn.gameObject.activeSelf)
            {
                previousBtn.gameObject.SetActive(true);
            }
        }
        else
        {
            if (!previousBtn.gameObject.activeSelf)
            {
                previousBtn.gameObject.SetActive(true);
            }
            if (!nextBtn.gameObject.activeSelf)
            {
                nextBtn.gameObject.SetActive(true);
            }
        }
       
        // Highlights this page's button; OnHide restores its normal look.
        var button = actionButtons[PageIndex];
        button.gameObject.transform.DOScale(1.15f, 0.2f);
        button.image.sprite = iconSelected;

        // Page 2 of 4 gives 2/4 = 0.5; the last page gives 0.75, so the strip never reaches 1.
        scrollView.horizontalNormalizedPosition = Mathf.Clamp01(PageIndex / (float)_maxPage);

        // Setting CurrentPaper jumps the book without a flip animation.
        if (PageIndex != _currentPage)
        {
            _prePage = _currentPage;
            _currentPage = PageIndex;
            bookFlip.ControledBook.CurrentPaper = PageIndex;
        }
    }

    public void ShowSpecificPage(int index = 0)
    {
        SoundBase._instance?.ClickActionSound();

        if (index < 0 || index >= _maxPage)
        {
            index = 0;
        }

        // Moving from page 0 to page 3 gives delta 3, so TransformNotes flips three times to the
        // right.
        int delta = Math.Abs(_currentPage - index);
        if (delta == 0)
        {
            return;
        }

        // A manual choice ends the automatic cycle until the next OnShow clears the flag.
        _flagStopChange = true;
        _disposable?.Dispose();

        bool leftToRight = _currentPage < index;
        TransformNotes(delta, leftToRight);

        _prePage = _currentPage;
        _currentPage = index;
        scrollView.horizontalNormalizedPosition = Mathf.Clamp01(_currentPage / (float)_maxPage);

        DirButtonChange();
        ButtonSelectedAction();
    }

    private void AutomaticChange()
    {
        if (!AutoChangePage) return;

        _disposable?.Dispose();

        if (_currentPage == 0)
        {
            _dirLeft2Right = true;
        }

        if (_currentPage == _maxPage - 1)
        {
            _dirLeft2Right = false;
        }

        // Flips needed to reach the far end: going right from page 1 with four pages gives 4 - 1 -
        // 1 = 2.
        int flipCount = _dirLeft2Right ? _maxPage - _currentPage - 1 : _currentPage;
        // After timeWaitChangePage seconds, a sequence flips one page, waits flip time plus the
        // wait, and repeats flipCount times. On completion it reverses direction and calls this
        // method again, ping-ponging between the ends. SetTarget(this) lets OnHide's
        // DOTween.Kill(this) stop it.
        _disposable = this.Delay(timeWaitChangePage, () =>
        {
            var seq = DOTween.Sequence().SetTarget(this);
            seq.AppendCallback(() =>
            {
                if (!_flagStopChange)
                {
                    ActionPage(_dirLeft2Right);
                    if (_dirLeft2Right)
                    {
                        _prePage = _currentPage;
                        // The clamp keeps the index within 0 to _maxPage - 1.
                        _currentPage++;
                        if (_currentPage >= _maxPage)
                        {
                            _currentPage = _maxPage - 1;
                        }
                    }
                    else
                    {
                        _prePage = _currentPage;
                        _currentPage--;
                        if (_currentPage < 0)
                        {
                            _currentPage = 0;
                        }
                    }
                    scrollView.horizontalNormalizedPosition = Mathf.Clamp01(_currentPage / (float)_maxPage);

                    DirButtonChange();
                    ButtonSelectedAction();
                }
                else
                {
                    // Killed without completing, so OnComplete never fires and the cycle does not
                    // restart.
                    DOTween.Kill(seq, false);
                }
            }).AppendInterval(timeFlipPage + timeWaitChangePage).SetLoops(flipCount, LoopType.Restart).OnComplete(() =>
            {
                _dirLeft2Right = !_dirLeft2Right;
                AutomaticChange();
            }).Play();
        });
    }

    public void NextPage()
    {
        SoundBase._instance?.ClickActionSound();

        if (_currentPage < _maxPage - 1)
        {
            _flagStopChange = true;
            _disposable?.Dispose();

            _prePage = _currentPage;
            _currentPage++;
            scrollView.horizontalNormalizedPosition = Mathf.Clamp01(_currentPage / (float)_maxPage);

            if (_currentPage == _maxPage - 1)
            {
                nextBtn.gameObject.SetActive(false);
            }
            else if(!previousBtn.gameObject.activeSelf)
            {
                previousBtn.gameObject.SetActive(true);
            }

            ButtonSelectedAction();

            // The book flips after the index and highlight have already moved.
            TransformNotes(1);
        }
    }

    public void PrePage()
    {
        SoundBase._instance?.ClickActionSound();

        if (_currentPage > 0)
        {
            _flagStopChange = true;
            _disposable?.Dispose();

            _prePage = _currentPage;
            _currentPage--;
            scrollView.horizontalNormalizedPosition = Mathf.Clamp01(_currentPage / (float)_maxPage);

            if (_currentPage == 0)
            {
                previousBtn.gameObject.SetActive(false);
            }
            else if (!nextBtn.gameObject.activeSelf)
            {
                nextBtn.gameObject.SetActive(true);
            }

            ButtonSelectedAction();

            TransformNotes(1, false);
        }
    }

    private void TransformNotes(int delta, bool isLeftToRight = true)
    {
        // All navigation buttons stay locked until every flip in the sequence finishes, then
        // OnComplete unlocks them.
        TransformNotesAction(false);
        var seq = DOTween.Sequence();
        seq.AppendCallback(() =>
        {
            ActionPage(isLeftToRight);
        }).AppendInterval(timeFlipPage + timeWaitEachPage).SetLoops(delta, LoopType.Restart).OnComplete(() =>
        {
            TransformNotesAction(true);
        }).Play();
    }

    private void TransformNotesAction(bool interactable)
    {
        previousBtn.interactable = interactable;
        nextBtn.interactable = interactable;
        for (int i = 0; i < actionButtons.Length; i++)
        {
            actionButtons[i].interactable = interactable;
        }
    }

    private void ButtonSelectedAction()
    {
        // Out-of-range pages fall back to 0 before indexing actionButtons.
        if (_currentPage < 0 || _currentPage >= _maxPage)
        {
            _currentPage = 0;
        }

        // An unchanged page needs no swap; without this return the selected button would be
        // deselected.
        if (_prePage == _currentPage) return;

        var btnDeselected = actionButtons[_prePage];
        btnDeselected.image.sprite = iconDeselected;
        btnDeselected.gameObject.transform.DOScale(1f, 0.2f);

        var btnSelected = actionButtons[_currentPage];
        btnSelected.gameObject.transform.DOScale(1.15f, 0.2f);
        btnSelected.image.sprite = iconSelected;
    }

    private void ActionPage(bool isLeftToRight)
    {
        if (isLeftToRight)
        {
            bookFlip.FlipRightPage();
        }
        else
        {
            bookFlip.FlipLeftPage();
        }
    }

    private void DirButtonChange()
    {
        if (_currentPage == 0)
        {
            previousBtn.gameObject.SetActive(false);
            if (!nextBtn.gameObject.activeSelf)
            {
                nextBtn.gameObject.SetActive(true);
            }
        }
        else if (_currentPage == _maxPage - 1)
        {
            nextBtn.gameObject.SetActive(false);
            if (!previousBtn.gameObject.activeSelf)
            {
                previousBtn.gameObject.SetActive(true);
            }
        }
        else
        {
            if (!previousBtn.gameObject.activeSelf)
            {
                previousBtn.gameObject.SetActive(true);
            }
            if (!nextBtn.gameObject.activeSelf)
            {
                nextBtn.gameObject.SetActive(true);
            }
        }
    }

    private void ChangePageToShow()
    {
        int levelUnlock = ClientDataCache.LevelHighestNormalMode;
        if (levelUnlock < 5) return;

        // Highest level 12 gives 12/5 - 1 = 1. Level 30 gives 5, clamped to 3. Below 5 the method
        // returns early and leaves the papers as they are.
        int indexPage = levelUnlock/5 - 1;
        if (indexPage < 0)
        {
            indexPage = 0;
        }

        if (indexPage >= _maxPage)
        {
            indexPage = _maxPage - 1;
        }

        int mid = indexPage;
        int count = allIAPPages.Length;
        // Four consecutive pages starting at mid fill the papers, shifted back to fit. With 6
        // pages and indexPage 3, mid = 6 - 4 = 2, so pages 2 to 5 are used and the sale paper
        // shows page 5.
        if (indexPage + _maxPage > count)
        {
            mid = count - _maxPage;
        }

        for (int i = 0; i < allIAPPages.Length; i++)
        {
            allIAPPages[i].SetActive(false);
        }

        var book = bookFlip.ControledBook;
        Paper[] papers = book.papers;

        for (int i = 0; i < _maxPage; i++)
        {
            var paper = papers[i];

            var front = allIAPPages[mid + i];
            front.SetActive(true);
            paper.Front = front;
            // Papers other than the chosen one get ActiveOthers; the chosen paper gets ActiveSale
            // below.
            if (i != indexPage)
            {
                var iapUnit = front.GetComponent<IAPUnit>();
                if (iapUnit)
                {
                    iapUnit.ActiveOthers();
                }
            }
        }
        // SetSelectedPage, called next in OnEnable, then opens the book on this paper.
        PageIndex = indexPage;
        Paper salePaper = papers[PageIndex];
        var newIapUnit = salePaper.Front.GetComponent<IAPUnit>();
        if (newIapUnit)
        {
            newIapUnit.ActiveSale();
        }
    }

    private void DisableAllIAP()
    {
        for (int i = 0; i < allIAPPages.Length; i++)
        {
            var unit = allIAPPages[i];
            var iapUnit = unit.GetComponent<IAPUnit>();
            if (iapUnit)
            {
                iapUnit.DisableIAP();
            }
        }
    }

    private void OnShow()
    {
        if (_mapCam)
        {
            _mapCam.enabled = false;
        }
        _flagStopChange = false;
        AutomaticChange();
    }

    public void OnHide()
    {
        if (_mapCam)
        {
            _mapCam.enabled = true;
        }
        AutoChangePage = false;
        _disposable?.Dispose();

        // Resets the current button's look instantly, then jumps the book back to PageIndex
        // without animation so the next show starts there.
        var btnDeselected = actionButtons[_currentPage];
        btnDeselected.image.sprite = iconDeselected;
        btnDeselected.gameObject.transform.SetLocalScale(1f, 1f, 1f);
        if (_currentPage != PageIndex)
        {
            _prePage = _currentPage;
            _currentPage = PageIndex;
            bookFlip.ControledBook.CurrentPaper = PageIndex;
        }
        // Kills every tween targeted at this component, including the automatic sequence.
        DOTween.Kill(this, false);
    }
}
