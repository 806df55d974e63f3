/*
 * Moves the player ship by mouse or by the first touch, in one of two modes. Touch mode pulls the
 * ship toward the pointer plus offsetTouch. Relative mode moves it by how far the pointer moved
 * since the last frame, scaled by sensitivity and clamped to the camera view. The mode and
 * sensitivity come from SettingHandler at Start and follow its change events. AutoMove tweens the
 * ship to a point while holding LockMove on, then restores the previous lock.
 */
using DG.Tweening;
using UnityEngine;
using ZenveZa.QuickAccess;
using ZenveZa;
using Elite.Data;
using Sirenix.OdinInspector;

public class PlayerController : APlayerMove
{
    private bool _lockMove = false;

    public float relativeScale = 1f;
    [HideIf("IsInRelativeMode")] public Vector2 offsetTouch = Vector2.down;

    public bool lerpMove = true;

    private float step;
    private Vector3 lastMousePos;
    private float playerTransformZ;
    private Vector3 bottomLeft;
    private Vector3 topRight;
    private bool overUI;
    private Vector3 mousePos;

    bool onAutoMove = false;
    bool lockMoveSaveValue;

    public override bool LockMove
    {
        get
        {
            return _lockMove;
        }

        set
        {
            // While auto-moving, writes are ignored, so nothing can unlock the ship mid-tween.
            if (onAutoMove)
                return;

            _lockMove = value;
        }
    }

    public bool IsInRelativeMode()
    {
        return moveMode == MoveMode.Relative;
    }

    void Start()
    {
        playerTransformZ = transform.position.z;
        float bottomLeftZ = Camera.main.nearClipPlane;
        float topRightZ = Camera.main.nearClipPlane;

        // The bounds are pulled 0.6 units in from the bottom and 0.3 from the top. Only Relative
        // mode clamps to them.
        bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, bottomLeftZ)) +new Vector3(0, 0.6f,0);
        topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, topRightZ)) - new Vector3(0, 0.3f, 0);
        if (speed <= 0)
        {
            speed = 10;
        }
        speed = 200;
        BeginTypeMove();
        SettingHandler.ControlTypeChanged += TypeMove; 
        OnSensitiveChanged(PersistentSingleton<SettingHandler>.Instance.GetSensivity());
        SettingHandler.SensivityChanged += OnSensitiveChanged;
    }

    private void OnSensitiveChanged(int sensitivity)
    {
        // Sensitivity 0 gives scale 1, and sensitivity 4 gives scale 2.
        relativeScale = (float)sensitivity * 0.25f + 1;
    }

    private void OnDestroy()
    {
        SettingHandler.ControlTypeChanged -= TypeMove;
        SettingHandler.SensivityChanged -= OnSensitiveChanged;
    }

    void Update()
    {
        if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0))
        {
            if (Input.touchCount > 0)
            {
                mousePos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            }
            else
            {
                mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
            // Resetting z keeps every target in the ship's own plane.
            mousePos.z = playerTransformZ;

            step = speed * Time.deltaTime;
            if (LockMove)
            {
                // Tracking the pointer while locked keeps Relative mode from jumping by the whole
                // locked distance once movement unlocks.
                lastMousePos = mousePos;
                return;
            }

            if (moveMode == MoveMode.Touch)
            {
                TouchMove();
            }
            else
            {
                RelativeMove();
            } 
        }
    }

    private void TouchMove()
    {
        mousePos += (Vector3)offsetTouch;

        // A press that starts over UI sets overUI, and the ship ignores the pointer until release
        // or until the pointer leaves UI.
        if (Fu.IsPointerOverUIObject())
        {
            if (Input.GetMouseButtonDown(0))
            {
                overUI = true;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                overUI = false;
            }
        }
        else
        {
            overUI = false;
        }

        if (!overUI)
        if (lerpMove)
        {
            // With speed 200, step is below 2.5 only for frames under 12.5 ms. Longer frames use
            // factor 1, a direct jump; at 5 ms, step 1 gives factor 0.5.
            transform.position = Vector3.Lerp(transform.position, mousePos, 0.4f * step < 1f ? 0.5f * step : 1);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, mousePos, step);
        }
    }

    private void RelativeMove()
    {
        // On the press's first frame, the position is recorded and movement skipped, so the first
        // offset is zero.
        if (Input.touchCount == 0)
        {
            if (Input.GetMouseButtonDown(0))
            {
                lastMousePos = mousePos;
                return;
            }
        }
        else if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                lastMousePos = mousePos;
                return;
            }
        }

        Vector3 offset = mousePos - lastMousePos;
        Vector3 result;

        // Example: offset 0.1 with factor 1 and scale 2 moves the ship 0.2. MoveTowards instead
        // caps each move at step.
        if (lerpMove)
            result = transform.position + offset * (0.4f * step < 1f ? 0.5f * step : 1) * relativeScale;
        else
            result = Vector3.MoveTowards(transform.position, transform.position + offset * relativeScale, step);
        lastMousePos = mousePos;
        result.x = Mathf.Clamp(result.x, bottomLeft.x, topRight.x);
        result.y = Mathf.Clamp(result.y, bottomLeft.y, topRight.y);

        transform.position = result;
    }

    public override Tweener AutoMove(Vector2 destination, float t = 1, TweenCallback onComplete = null)
    {
        // LockMove is set before onAutoMove, because once onAutoMove is true the setter ignores
        // writes.
        lockMoveSaveValue = LockMove;
        LockMove = true;
        onAutoMove = true;
        Vector3 dest = new Vector3(destination.x, destination.y, transform.position.z);
        // This callback is appended after the caller's, so the caller's runs first. onAutoMove is
        // cleared before the saved lock is written back, so the restore takes effect.
        onComplete += () =>
        {
            onAutoMove = false;
            LockMove = lockMoveSaveValue;
        };
        return transform.DOMove(dest, t).OnComplete(onComplete);
    }

    public void TransformTo(Vector2 position)
    {
        transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    /// <summary>
    /// Control types other than Touch and Relative leave the mode unchanged.
    /// </summary>
    public void TypeMove(ControlType type)
    {
        if(type == ControlType.Touch)
        {
            moveMode = MoveMode.Touch;
        }
        else if(type == ControlType.Relative)         
        {
            
            moveMode = MoveMode.Relative;
        }
    }

    public void BeginTypeMove()
    {
        ControlType controlType = PersistentSingleton<SettingHandler>.Instance.GetControlType();
        if (controlType == ControlType.Touch)
        {
            moveMode = MoveMode.Touch;
        }
        else if (controlType == ControlType.Relative)
        {

            moveMode = MoveMode.Relative;
        }
    }
}
