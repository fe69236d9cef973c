/*
 * Handles a floating touch joystick. PointerDown records where the knob is. Drag turns the
 * finger's offset into joystickVec, with x scaled by the knob radius and clamped to -1..1, and
 * moves the knob only sideways. PointerUp zeroes the vector and puts the graphics back, and
 * MovePlayer reads joystickVec on each physics step.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Script that controlls joystick itself and it's movement
/// </summary>
public class MovementJoystick : MonoBehaviour
{
    public GameObject joystick;
    public GameObject joystickBG;
    /// <summary>
    /// The output that MovePlayer reads: x lies in -1..1, and y is set as described in Drag.
    /// </summary>
    public Vector2 joystickVec;

    private Vector2 joystickTouchPos;
    private Vector2 joystickOriginalPos;
    private float joystickRadius;
    public bool distanceJumpVersion;

    /// <summary>
    /// joystickRadius ends up as 0.89 world units; the width read from the RectTransform is
    /// replaced.
    /// </summary>
    void Start()
    {
        joystickOriginalPos = joystickBG.transform.position;
        joystickRadius = joystickBG.GetComponent<RectTransform>().rect.width;
        joystickRadius = 0.89f;
        Debug.Log(transform.position + " <<<start");
    }

    public void PointerDown()
    {
        var pointWorld = (Vector2) Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Touches at positive world x are ignored, which leaves the previous touch position in
        // place.
        if (pointWorld.x > 0)
        {
            Debug.LogError(pointWorld.x + "   <<<<<<<");
            return;
        }

        // z is zeroed on both graphics, and the knob's current world position becomes the centre
        // that Drag measures from.
        joystick.transform.localPosition = new Vector3(joystick.transform.localPosition.x,
            joystick.transform.localPosition.y, 0);
        joystickBG.transform.localPosition = new Vector3(joystickBG.transform.localPosition.x,
            joystickBG.transform.localPosition.y, 0);
        joystickTouchPos = joystick.transform.position;
    }

    public void Drag(BaseEventData baseEventData)
    {
        Vector2 dragPos =
            (baseEventData as PointerEventData).pointerCurrentRaycast
                .worldPosition;

        // Starts as the unit direction to the finger; x is then replaced, and y keeps this value
        // unless distanceJumpVersion is set.
        joystickVec = (dragPos - joystickTouchPos).normalized;

        float joystickDist = Vector2.Distance(dragPos, joystickTouchPos);
        var xDist = dragPos.x - joystickTouchPos.x;
        var yDist = (dragPos.y - joystickTouchPos.y);

        // x is the offset divided by the radius, clamped to -1..1; with a radius of 0.89, a 0.445
        // drag to the right gives 0.5 and a 2.0 drag gives 1.
        if (Mathf.Abs(xDist) > joystickRadius)
            joystickVec.x = xDist > 0 ? 1 : -1;
        else
            joystickVec.x = xDist / joystickRadius;


        // In this mode y is scaled and clamped like x, so a drag more than 0.89 upward gives
        // exactly 1, which MovePlayer treats as a jump.
        if (distanceJumpVersion)
        {
            if (Mathf.Abs(yDist) > joystickRadius)
                joystickVec.y = yDist > 0 ? 1 : -1;
            else
                joystickVec.y = yDist / joystickRadius;
        }


        // The knob follows the finger but stops at the radius.
        if (joystickDist < joystickRadius)
        {
            joystick.transform.position = joystickTouchPos + joystickVec * joystickDist;
        }
        else
        {
            joystick.transform.position = joystickTouchPos + joystickVec * joystickRadius;
        }

        // The knob's local y is set to the background's, so the knob visibly moves only sideways.
        joystick.transform.localPosition = new Vector3(joystick.transform.localPosition.x,
            joystickBG.transform.localPosition.y, 0);
        joystickBG.transform.localPosition = new Vector3(joystickBG.transform.localPosition.x,
            joystickBG.transform.localPosition.y, 0);
    }

    private void Update()
    {
    }

    /// <summary>
    /// Release clears the input and returns both graphics to the start position recorded in Start.
    /// </summary>
    public void PointerUp()
    {
        joystickVec = Vector2.zero;
        joystick.transform.position = joystickOriginalPos;
        joystickBG.transform.position = joystickOriginalPos;
        joystick.transform.localPosition = new Vector3(joystick.transform.localPosition.x,
            joystick.transform.localPosition.y, 0);
        joystickBG.transform.localPosition = new Vector3(joystickBG.transform.localPosition.x,
            joystickBG.transform.localPosition.y, 0);
    }
}
