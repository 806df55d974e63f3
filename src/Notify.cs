/*
 * A single tutorial step that waits for one left click and then reports back to its
 * TutorialManager. When mustBeHitTarget is set, the click must land on the target UI object or on
 * any object whose name contains "btnClaim"; that button is then clicked on the player's behalf.
 * TakeAction shows the step and asks the manager to focus on the target, optionally showing an
 * info box for a fixed real time. Hit hides the box and focus, then advances the manager at once
 * or after a timed pause with input blocked. _mother must be set before TakeAction or any click.
 */
using Sirenix.OdinInspector;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Notify : MonoBehaviour
{
    public GameObject target;

    /// <summary>
    /// When false, any left click completes the step, wherever it lands.
    /// </summary>
    public bool mustBeHitTarget = true;

    public bool haveBoxInformation = true;
    [ShowIf("haveBoxInformation")]
    public GameObject boxInformation;

    [ShowIf("haveBoxInformation")]
    public float timeShowBoxInformation = 1f;

    /// <summary>
    /// Seconds of real time that input stays blocked after the click before the next step; zero or
    /// less advances immediately.
    /// </summary>
    public float timeShowResultAfter;

    [HideInInspector]
    public TutorialManager _mother;

    [SerializeField] private GraphicRaycaster _raycaster;
    private PointerEventData _pointerEventData;
    [SerializeField] private EventSystem _eventSystem;

    /// <summary>
    /// Set by the first Hit and never cleared here, so later clicks are ignored by both Update and
    /// Hit.
    /// </summary>
    private bool hit;

    public void Awake()
    {
        // Starts hidden; the manager enables it through TakeAction.
        gameObject.SetActive(false);
        if (boxInformation)
        {
            boxInformation.SetActive(false);
        }
    }

    public void Update()
    {
        if (Input.GetMouseButtonDown(0) && !hit)
        {
            if (mustBeHitTarget)
            {
                // Raycasts only against this one GraphicRaycaster, so the target must sit on its
                // canvas.
                _pointerEventData = new PointerEventData(_eventSystem);
                _pointerEventData.position = Input.mousePosition;
                var results = new System.Collections.Generic.List<RaycastResult>();
                _raycaster.Raycast(_pointerEventData, results);

                foreach (RaycastResult result in results)
                {
                    if (result.gameObject == target)
                    {
                        Debug.Log("Hit");
                        // Hit runs before the button check, so the step completes even if the
                        // target has no Button; the loop then keeps scanning, but Hit returns
                        // early on repeats.
                        Hit();
                        var targetButton = target.GetComponent<Button>();
                        if (targetButton && target.gameObject.activeSelf)
                        {
                            Debug.Log("Hit me");
                            SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
                            targetButton.onClick?.Invoke();
                            break;
                        }
                    }

                    // A claim button under the pointer also completes the step and has its onClick
                    // invoked.
                    if (result.gameObject.name.Contains("btnClaim"))
                    {
                        Debug.Log("Hit Claim");
                        Hit();
                        GameObject btnClaim = result.gameObject;
                        var claimBtn = btnClaim.GetComponent<Button>();

                        if (claimBtn && btnClaim.activeSelf)
                        {
                            Debug.Log("Claim active");

                            SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
                            claimBtn.onClick?.Invoke();
                            break;
                        }
                    }

                }
            }
            else
            {
                Debug.Log("Hit not target");
                Hit();
            }
        }
    }

    private void Hit()
    {
        if (hit) return;
        hit = true;

        if (haveBoxInformation && boxInformation && boxInformation.activeSelf)
        {
            StopAllCoroutines();
            boxInformation.SetActive(false);
        }

        _mother.DisableObjectNotify();

        if (timeShowResultAfter > 0)
        {
            StartCoroutine(SeeResultNotify());
            // Input stays off until SeeResultNotify or ForceEventOn turns it back on.
            _eventSystem.enabled = false;
        }
        else
        {
            gameObject.SetActive(false);
            _mother.NextNotify();
        }
    }

    public void TakeAction()
    {
        gameObject.SetActive(true);
        if (!haveBoxInformation)
        {
            _mother.SetFocus(target.transform.position);
        }
        else
            _mother.SetFocus(target.transform.position, () =>
            {
                // The box appears only after the focus tween finishes.
                StartCoroutine(ShowBoxRoutine());
            });
    }

    public void ForceEventOn()
    {
        // Stops a pending SeeResultNotify so it can no longer advance the tutorial.
        StopAllCoroutines();
        if (timeShowResultAfter > 0 && _eventSystem)
        {
            _eventSystem.enabled = true;
        }
    }

    IEnumerator ShowBoxRoutine()
    {
        boxInformation.SetActive(true);
        // Realtime waits keep running when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(timeShowBoxInformation);
        boxInformation.SetActive(false);
    }

    IEnumerator SeeResultNotify()
    {
        yield return new WaitForSecondsRealtime(timeShowResultAfter);

        _eventSystem.enabled = true;
        this.gameObject.SetActive(false);
        _mother.NextNotify();
    }
}
