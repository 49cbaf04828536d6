/*
 * Turns touches, gamepad values and keyboard keys into per-frame input flags for one role (move,
 * fire or jump), chosen by touchType. Each instance tracks its own fingers, but the three finger
 * slots are static, so instances with different roles share them. Start builds the screen regions
 * and the d-pad split line once, and FixedUpdate then reads the input and sets the moving flags,
 * moveVector, tapCount, swipe flags and actionInputActivated. In the "ControlSetup3" setup with a
 * controller, FixedUpdate returns early and only the GameController button events set these flags.
 * Callers read the flags through the is/Is methods and clear them with the Use methods.
 */
using System;
using UnityEngine;

/// <summary>
/// Holds a min/max corner pair; Start fills one from defaultRect for the non-touchPad layout.
/// </summary>
[Serializable]
public class Boundary
{
    public Vector2 max = Vector2.zero;
    public Vector2 min = Vector2.zero;
}

public class PlayerJoystick : MonoBehaviour
{
    /// <summary>
    /// Sixty updates per second as a period; it is the numerator of LowPassFilterFactor.
    /// </summary>
    private float AccelerometerUpdateInterval = 0.016666668f;
    [HideInInspector]
    public bool actionInputActivated;
    [HideInInspector]
    public bool clampOneMovementDirection;
    public Vector2 deadZone = Vector2.zero;
    private GUITexture gui;
    private Boundary guiBoundary;
    private Vector2 guiCenter;
    private Vector2 guiTouchOffset;
    private Rect defaultRect;
    /// <summary>
    /// Id of the finger this instance currently follows, or -1 for none; IsFingerDown reports on it
    /// and ResetJoystick clears it.
    /// </summary>
    private int lastFingerId = -1;
    private float LowPassFilterFactor;
    private float LowPassKernelWidthInSeconds = 0.2f;
    private Vector3 lowPassValue = Vector3.zero;
    /// <summary>
    /// In clampOneMovementDirection mode this holds the drag offset scaled to the range -1..1 on
    /// each axis; it is zeroed when the move finger lifts.
    /// </summary>
    public Vector2 moveVector = new Vector2(1f, 1f);
    public bool movingDown;
    public bool movingLeft;
    public bool movingRight;
    public bool movingUp;
    public bool normalize;
    public Vector2 position;
    public int tapCount;
    /// <summary>
    /// Seconds left in which a new touch counts as another tap; it runs down each fixed step, and
    /// tapCount drops to 0 once it runs out.
    /// </summary>
    private float tapTimeWindow;
    private static float tapTimeDelta = 0.3f;
    public bool touchPad;
    public TouchType touchType;
    public Rect touchZone;
    /// <summary>
    /// These slots are static, so a finger held by the move instance is held for every instance; -1
    /// means the slot is free.
    /// </summary>
    public static int touchMoveIndex = -1;
    public static int touchFireIndex = -1;
    public static int touchJumpIndex = -1;
    /// <summary>
    /// Screen-space rectangles in touch coordinates, where the origin is the bottom-left corner,
    /// built once in Start from the screen size at that time.
    /// </summary>
    Rect touchMoveRect;
    Rect touchFireRect;
    Rect touchJumpRect;


    /// <summary>
    /// The fire and jump rectangles swapped, used when the control type preference is 2.
    /// </summary>
    Rect touchFireRectFlipped;
    Rect touchJumpRectFlipped;


    /// <summary>
    /// X position in pixels that splits the screen into left and right for d-pad style movement;
    /// Start replaces this default.
    /// </summary>
    float touchDPadLine = 90f;

    /// <summary>
    /// Reads screen and UI sizes once, so regions built here are not rebuilt if the resolution
    /// changes later.
    /// </summary>
    void Start()
    {
        gui = GetComponent<GUITexture>();
        guiBoundary = new Boundary();

        // With the values above, 0.016666668 / 0.2 gives about 0.083, the blend weight used toward
        // each new accelerometer reading.
        LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
        lowPassValue = Input.acceleration;


        // The texture's pixel inset is shifted by the transform's viewport position times the
        // screen size; for example, x 0.1 on a 1000-pixel-wide screen adds 100 pixels.
        defaultRect = gui.pixelInset;
        defaultRect.x += transform.position.x * Screen.width;
        defaultRect.y += transform.position.y * Screen.height;

        // The x and y offset now lives in defaultRect, so it is removed from the transform to
        // avoid applying it twice.
        Vector3 zero = transform.position;
        zero.x = 0;
        zero.y = 0;
        transform.position = zero;
        // A touch pad uses the whole texture rectangle as its zone, but only when a texture is
        // assigned; otherwise touchZone keeps its serialized value.
        if (touchPad)
        {
            if (gui.texture)
            {
                touchZone = defaultRect;
            }
        }
        else
        {
            // Half the rectangle size; the centre is the corner plus this half, and the boundary
            // spans the corner minus and plus it.
            guiTouchOffset.x = defaultRect.width * 0.5f;
            guiTouchOffset.y = defaultRect.height * 0.5f;

            guiCenter.x = defaultRect.x + guiTouchOffset.x;
            guiCenter.y = defaultRect.y + guiTouchOffset.y;

            guiBoundary.min.x = defaultRect.x - guiTouchOffset.x;
            guiBoundary.max.x = defaultRect.x + guiTouchOffset.x;
            guiBoundary.min.y = defaultRect.y - guiTouchOffset.y;
            guiBoundary.max.y = defaultRect.y + guiTouchOffset.y;
        }

        // The move area is the left half of the screen. Fire covers 0.5W to 0.82W and jump covers
        // 0.82W to W, and all three cover the bottom 80% of the height. On a 1000x600 screen fire
        // is x 500..820, jump is x 820..1000, and both go up to y 480.
        touchMoveRect = new Rect(0, 0, Screen.width / 2f, Screen.height * 0.8f);
        touchFireRect = new Rect(Screen.width - (Screen.width * 0.18f) - (Screen.width * 0.32f), 0, Screen.width * 0.32f, Screen.height * 0.8f);
        touchJumpRect = new Rect(Screen.width - (Screen.width * 0.18f), 0, Screen.width * 0.18f, Screen.height * 0.8f);
        // The split line starts at the d-pad centre's local x scaled by Game.lastScaleFactor, so
        // it follows the on-screen d-pad graphic.
        touchDPadLine = Game.game.controlsUI.GetComponent<GameComponent>().controlsUIDpadCenter.transform.localPosition.x * Game.lastScaleFactor;

        bool hasTranslation = false;
        // Screens wider than 800 pixels shrink the movement group to 85%, so the split line is
        // scaled by the same 0.85 to stay on the d-pad centre.
        if (Screen.width > 800)
        {
            touchDPadLine *= 0.85f;

            Game.game.controlsUI.GetComponent<GameComponent>().movementGroup.transform.localScale = new Vector3(0.85f, 0.85f, 1f);


            // A width of exactly 1136 shrinks the group and also gets the shift below; other
            // widths above 800 only shrink it.
            if (Screen.width == 1136)
            {
                hasTranslation = true;
            }
        }
        else
        {
            hasTranslation = true;
        }

        if (hasTranslation)
        {
            // The d-pad group is moved to x = 20 * scale and the split line moves by the same
            // amount. For example, with centre x 100, scale 2 and width 1136, the line becomes 200
            // * 0.85 + 40 = 210.
            float translation = 20 * Game.lastScaleFactor;
            GameObject target = Game.game.controlsUI.GetComponent<GameComponent>().controldUIDpadGroup;
            target.transform.localPosition = new Vector3(translation, target.transform.localPosition.y, target.transform.localPosition.z);

            touchDPadLine += translation;
        }

        // Assigned after both source rectangles exist; the values are copied, because Rect is a
        // struct.
        touchFireRectFlipped = touchJumpRect;
        touchJumpRectFlipped = touchFireRect;
    }


    /// <summary>
    /// Hooks and unhooks the GameController button events together, so a disabled joystick gets no
    /// button events.
    /// </summary>
    private void OnEnable()
    {
        GameController.OnButtonPressed += ButtonPressed;
        GameController.OnButtonUnPress += ButtonUnPressed;
    }

    private void OnDisable()
    {
        GameController.OnButtonPressed -= ButtonPressed;
        GameController.OnButtonUnPress -= ButtonUnPressed;
    }

    /// <summary>
    /// Deactivating the GameObject also runs OnDisable, which unhooks the button events.
    /// </summary>
    public void Disable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears all three static slots, which frees fingers held by every instance, not only this
    /// one.
    /// </summary>
    public void ResetTouchIndex()
    {
        lastFingerId = -1;
        touchMoveIndex = -1;
        touchFireIndex = -1;
        touchJumpIndex = -1;
    }

    /// <summary>
    /// Clears direction and finger tracking, but keeps the slot indices and moveVector.
    /// </summary>
    public void StopMoving()
    {
        movingLeft = false;
        movingRight = false;
        movingUp = false;
        movingDown = false;
        lastFingerId = -1;
    }

    public void ResetJoystick() // Release the finger control
    {
        lastFingerId = -1;
    }

    /// <summary>
    /// True while this instance is following a finger, as set in FixedUpdate.
    /// </summary>
    public bool IsFingerDown()
    {
        return (lastFingerId != -1);
    }

    public bool isActionDown()
    {
        return actionInputActivated;
    }

    /// <summary>
    /// Clears the action flag for the caller, but FixedUpdate sets it again on the next step while
    /// the slot, key or button is still held.
    /// </summary>
    public void UseActionInput()
    {
        actionInputActivated = false;
    }

    /// <summary>
    /// Swipe flags are latched in FixedUpdate, and UseSwipeInput marks them used so a held key does
    /// not fire them again.
    /// </summary>
    public bool isSwipeInputActivated()
    {
        return (swipeLeftInputActivated || swipeRightInputActivated);
    }

    /// <summary>
    /// Setting the Used flags blocks re-activation until the horizontal input and the swipe both
    /// drop, because only then does FixedUpdate clear them.
    /// </summary>
    public void UseSwipeInput()
    {
        swipeLeftInputUsed = true;
        swipeRightInputUsed = true;
        swipeLeftInputActivated = false;
        swipeRightInputActivated = false;
    }

    public bool isSwipeRight()
    {
        return swipeRightInputActivated;
    }

    public bool isSwipeLeft()
    {
        return swipeLeftInputActivated;
    }

    private Vector3 LowPassFilterAccelerometer()
    {
        lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, LowPassFilterFactor);
        return lowPassValue;
    }
    bool swipeRightInputActivated;
    bool swipeLeftInputActivated;
    bool swipeRightInputUsed;
    bool swipeLeftInputUsed;

    /// <summary>
    /// An instance may take a finger when its own role's slot is free, or when the slot already
    /// holds this same finger id; slots of other roles never grant a finger.
    /// </summary>
    private bool CanGetFinger(int id)
    {
        if (touchMoveIndex == -1 && touchType == TouchType.touchMove)
        {
            return true;
        }
        if (touchFireIndex == -1 && touchType == TouchType.touchFire)
        {
            return true;
        }
        if (touchJumpIndex == -1 && touchType == TouchType.touchJump)
        {
            return true;
        }


        if (id == touchMoveIndex && touchType == TouchType.touchMove)
        {
            return true;
        }
        if (id == touchFireIndex && touchType == TouchType.touchFire)
        {
            return true;
        }
        if (id == touchJumpIndex && touchType == TouchType.touchJump)
        {
            return true;
        }



        return false;
    }

    /// <summary>
    /// Escape or the GameController pause flag toggles the pause screen. The flag is cleared only
    /// when the game is neither over nor won, so during game over it stays set.
    /// </summary>
    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || GameController.isPausePressed)
        {
            if (!Game.gameOver && !Game.gameWon)
            {
                GameController.isPausePressed = false;
                if (!Game.isPaused())
                {
                    Game.ActivatePauseScreen();
                }
                else
                {
                    Game.ClosePauseScreen();
                }
            }
        }
    }

    /// <summary>
    /// Runs only in the "ControlSetup3" setup, where FixedUpdate returns early. Each instance
    /// reacts only to the buttons of its own touchType, so one press reaches the matching role.
    /// </summary>
    void ButtonPressed(GameController.ButtonType button)
    {
        if (PlayerPrefs.GetString("Control_Setup_Type") == "ControlSetup3")
        {


            if (button == GameController.ButtonType.FireButton && touchType == TouchType.touchFire)
            {
                actionInputActivated = true;
            }


            if (button == GameController.ButtonType.JumpButton && touchType == TouchType.touchJump)
            {
                actionInputActivated = true;
            }



            // A direction press also clears the opposite direction, so left and right are never
            // both set here; the same holds for up and down.
            if (button == GameController.ButtonType.LeftButton && touchType == TouchType.touchMove)
            {
                actionInputActivated = true;
                movingLeft = true;
                movingRight = false;
            }


            if (button == GameController.ButtonType.RightButton && touchType == TouchType.touchMove)
            {
                actionInputActivated = true;
                movingLeft = false;
                movingRight = true;
            }


            if (button == GameController.ButtonType.UpButton && touchType == TouchType.touchMove)
            {
                actionInputActivated = true;
                movingDown = false;
                movingUp = true;
            }

            if (button == GameController.ButtonType.DownButton && touchType == TouchType.touchMove)
            {
                actionInputActivated = true;
                movingDown = true;
                movingUp = false;
            }
        }
    }

    /// <summary>
    /// A release clears only the flag for that direction, so holding left and right and releasing
    /// one leaves the other as it was.
    /// </summary>
    void ButtonUnPressed(GameController.ButtonType button)
    {
        if (PlayerPrefs.GetString("Control_Setup_Type") == "ControlSetup3")
        {
            if (button == GameController.ButtonType.FireButton && touchType == TouchType.touchFire)
            {
                actionInputActivated = false;
            }


            if (button == GameController.ButtonType.JumpButton && touchType == TouchType.touchJump)
            {
                actionInputActivated = false;
            }


            if (button == GameController.ButtonType.LeftButton && touchType == TouchType.touchMove)
            {
                actionInputActivated = false;
                movingLeft = false;
            }


            if (button == GameController.ButtonType.RightButton && touchType == TouchType.touchMove)
            {
                actionInputActivated = false;
                movingRight = false;
            }


            if (button == GameController.ButtonType.UpButton && touchType == TouchType.touchMove)
            {
                actionInputActivated = false;
                movingUp = false;
            }


            if (button == GameController.ButtonType.DownButton && touchType == TouchType.touchMove)
            {
                actionInputActivated = false;
                movingDown = false;
            }
        }
    }


    /// <summary>
    /// Order per step: check for game end, read controller input, run down the tap window, process
    /// touches, latch swipes, then recompute actionInputActivated for the role.
    /// </summary>
    void FixedUpdate()
    {

        // When the game is won or over, all static finger slots are freed and no input is read.
        if (Game.gameWon || Game.gameOver)
        {
            ResetTouchIndex();
            return;
        }

        bool keyboardPressed = false;
        // keyboardPressed records whether controller input held this role during this step; the
        // touch and action code below then uses it.
        if (GameController.UsingController())
        {
            // In this setup the button events drive the flags, and returning here keeps
            // FixedUpdate from clearing them.
            if (PlayerPrefs.GetString("Control_Setup_Type") == "ControlSetup3")
            {
                return;
            }
            else
            {


                float buttonA = 0f;
                float buttonB = 0f;
                float xAxis = 0f;
                float yAxis = 0f;

                if (PlayerPrefs.GetString("Control_Setup_Type") == "ControlSetup1")
                {
                    buttonA = GameController.GetCurrentButtonAValue();
                    buttonB = GameController.GetCurrentButtonBValue();
                    xAxis = GameController.GetCurrentXAxisValue();
                    yAxis = GameController.GetCurrentButtonYValue();
                }

                // The pad state arrives as a comma-separated string, and fields 4 to 7 are read as
                // A, B, x and y. A string with fewer than eight fields, or a field that does not
                // parse as a float, throws before any flag changes.
                if (PlayerPrefs.GetString("Control_Setup_Type") == "ControlSetup2")
                {
                    char[] delimiterChars = { ',' };
                    string[] textComps = GameController.GetStandardGamePadValues().Split(delimiterChars);

                    buttonA = float.Parse(textComps[4]);
                    buttonB = float.Parse(textComps[5]);
                    xAxis = float.Parse(textComps[6]);
                    yAxis = float.Parse(textComps[7]);
                }

                // Jump is held by a positive B value or by the Unity "Jump" button.
                if (touchType == TouchType.touchJump)
                {
                    if (buttonB > 0f || Input.GetButton("Jump"))
                    {
                        actionInputActivated = true;
                        keyboardPressed = true;
                    }
                    else
                    {
                        actionInputActivated = false;
                    }
                }


                if (touchType == TouchType.touchFire)
                {
                    if (buttonA > 0f || Input.GetKey(KeyCode.KeypadEnter) || Input.GetKey("enter") || Input.GetKey("x") || Input.GetKey(KeyCode.Return))
                    {
                        actionInputActivated = true;
                        keyboardPressed = true;
                    }
                    else
                    {
                        actionInputActivated = false;
                    }
                }

                // Any non-zero axis sets one direction and clears the other, and zero clears both.
                // For example, xAxis -0.5 gives movingLeft, and 0 stops horizontal movement.
                if (touchType == TouchType.touchMove)
                {

                    if (xAxis > 0f)
                    {
                        keyboardPressed = true;

                        movingLeft = false;
                        movingRight = true;
                    }

                    if (xAxis < 0f)
                    {
                        keyboardPressed = true;

                        movingLeft = true;
                        movingRight = false;
                    }

                    if (xAxis == 0f)
                    {
                        movingLeft = false;
                        movingRight = false;
                    }

                    if (yAxis > 0f)
                    {
                        keyboardPressed = true;

                        movingDown = false;
                        movingUp = true;
                    }

                    if (yAxis < 0f)
                    {
                        keyboardPressed = true;

                        movingDown = true;
                        movingUp = false;
                    }


                    if (yAxis == 0f)
                    {
                        movingUp = false;
                        movingDown = false;
                    }
                }
            }
        }

        // Inside FixedUpdate, Time.deltaTime gives the fixed step, so the 0.3-second tap window
        // runs down by one fixed step per call.
        var count = Input.touchCount;
        if (tapTimeWindow > 0)
        {
            tapTimeWindow -= Time.deltaTime;
        }
        else
        {
            tapCount = 0;
        }

        if (count == 0)
        {
            // While a controller or key input is active, the slot indices are kept even with no
            // touches. Otherwise the finger is let go here too, as a lift that fell between two
            // fixed steps was never seen as Ended.
            if (!keyboardPressed)
            {
                touchMoveIndex = -1;
                touchFireIndex = -1;
                touchJumpIndex = -1;
                StopMoving();
            }
        }
        else
        {
            // Every touch is processed by every instance, and the static slots decide which
            // instance keeps each finger.
            for (var j = 0; j < count; j++)
            {
                var touch = Input.GetTouch(j);


                // A jump finger that slides out of the default jump rectangle loses the jump slot;
                // this test always uses the unflipped rectangle.
                if (!touchJumpRect.Contains(touch.position))
                {
                    if (touchType == TouchType.touchJump && touchJumpIndex == touch.fingerId)
                    {
                        touchJumpIndex = -1;
                    }
                }

                Rect touchFireRectInUse = touchFireRect;
                Rect touchJumpRectInUse = touchJumpRect;

                if (SaveSystem.GetControlTypePrefNumber() == 2)
                {
                    touchFireRectInUse = touchFireRectFlipped;
                    touchJumpRectInUse = touchJumpRectFlipped;
                }

                bool fireRectContainsTouch = false;
                bool jumpRectContainsTouch = false;

                // Control types 1 and 2 use the rectangles. Any other type splits the right half
                // of the screen with a diagonal line.
                if (SaveSystem.GetControlTypePrefNumber() == 1 || SaveSystem.GetControlTypePrefNumber() == 2)
                {
                    if (touchFireRectInUse.Contains(touch.position))
                    {
                        fireRectContainsTouch = true;
                    }

                    if (touchJumpRectInUse.Contains(touch.position))
                    {
                        jumpRectContainsTouch = true;
                    }
                }
                else
                {
                    // The line runs from the bottom-right corner (W, 0) up-left at 45 degrees to
                    // (W/2, W/2).
                    Vector2 a = new Vector2(Screen.width, 0);
                    float radians = (45f * Mathf.PI) / 180;
                    var y = Mathf.Tan(radians) * (float)Screen.width / 2;
                    Vector2 b = new Vector2(Screen.width / 2f, y);
                    Vector2 c = new Vector2(touch.position.x, touch.position.y);
                    // This is the cross product of (b - a) and (c - a), which comes to -W/2 * (x +
                    // y - W), so it is positive below the line, where x + y < W. For example, with
                    // W 1000, the touch (800, 100) gives +50000 and (800, 400) gives -100000.
                    float level = (((b.x - a.x) * (c.y - a.y)) - ((b.y - a.y) * (c.x - a.x)));

                    // Only the right half is split; a touch exactly on the line (level 0) is
                    // neither fire nor jump.
                    if (touch.position.x > Screen.width / 2f)
                    {
                        // Type 3 puts fire below the line and jump above it; the other types swap
                        // them.
                        if (SaveSystem.GetControlTypePrefNumber() == 3)
                        {
                            if (level > 0)
                            {
                                fireRectContainsTouch = true;
                            }
                            else if (level < 0)
                            {
                                jumpRectContainsTouch = true;
                            }
                        }
                        else
                        {
                            if (level > 0)
                            {
                                jumpRectContainsTouch = true;
                            }
                            else if (level < 0)
                            {
                                fireRectContainsTouch = true;
                            }
                        }
                    }
                }

                // A touch inside the fire or jump area is taken without checking CanGetFinger, and
                // lastFingerId already equals this finger, so the claim block below is skipped for
                // it.
                if (fireRectContainsTouch && touchType == TouchType.touchFire)
                {
                    lastFingerId = touch.fingerId;
                    touchFireIndex = lastFingerId;
                }


                if (jumpRectContainsTouch && touchType == TouchType.touchJump)
                {
                    lastFingerId = touch.fingerId;
                    touchJumpIndex = lastFingerId;
                }


                // A finger not yet followed by this instance is claimed here if the role's slot
                // allows it; this is where tap timing and the drag start point are recorded.
                if ((lastFingerId != touch.fingerId) && CanGetFinger(touch.fingerId))
                {
                    touchDownTime = Time.time;
                    touchDownStartPosition = touch.position;

                    // Taps that come within the 0.3 s window add up; otherwise counting restarts
                    // at 1 and the window opens again.
                    if (tapTimeWindow > 0)
                    {
                        tapCount++;
                    }
                    else
                    {
                        tapCount = 1;
                        tapTimeWindow = tapTimeDelta;
                    }

                    if (touchMoveRect.Contains(touch.position) && touchType == TouchType.touchMove)
                    // joystick is not being used - so touch position is used to determine if any character has moved
                    {
                        lastFingerId = touch.fingerId;
                        touchMoveIndex = lastFingerId;
                    }
                }


                if (lastFingerId == touch.fingerId)
                {
                    // Unity's own tap count for the touch raises tapCount but never lowers it.
                    if (touch.tapCount > tapCount)
                    {
                        tapCount = touch.tapCount;
                    }

                    // Drag offsets are measured from touchDownStartPosition, which is moved each
                    // time a threshold is crossed, so each step needs a fresh 12-pixel move (7
                    // when clamped).
                    if (touchType == TouchType.touchMove && touch.fingerId == touchMoveIndex)
                    {
                        float deltaX = touch.position.x - touchDownStartPosition.x;
                        float deltaY = touch.position.y - touchDownStartPosition.y;



                        float value = 12f;

                        if (clampOneMovementDirection)
                        {
                            value = 7;

                            // For example, deltaX 3.5 with the value 7 gives 0.5, and anything
                            // past ±7 is clamped to ±1.
                            moveVector.x = Mathf.Max(-1f, Mathf.Min(1f, deltaX / value));
                            moveVector.y = Mathf.Max(-1f, Mathf.Min(1f, deltaY / value));



                            // In clamped mode a vertical step clears the horizontal flags. The
                            // horizontal check below runs after it, so when both axes cross in one
                            // step the horizontal direction wins.
                            if (deltaY >= value)
                            {
                                touchDownStartPosition = new Vector2(touch.position.x, touch.position.y);

                                movingUp = true;
                                movingDown = false;
                                movingLeft = false;
                                movingRight = false;
                            }
                            else if (deltaY <= -value)
                            {
                                touchDownStartPosition = new Vector2(touch.position.x, touch.position.y);

                                movingUp = false;
                                movingDown = true;
                                movingLeft = false;
                                movingRight = false;
                            }
                        }

                        if (SaveSystem.GetControlMovementPrefNumber() == 0)
                        {
                            if (deltaX >= value)
                            {
                                // The new anchor is set 2 pixels back toward the start. For
                                // example, a start at 100 with the finger at 113 gives deltaX 13,
                                // so the flag becomes movingRight and the anchor moves to 111; a
                                // further 4-pixel drag then keeps the flags as they are.
                                touchDownStartPosition = new Vector2(touch.position.x - 2, touch.position.y);
                                movingUp = false;
                                movingDown = false;
                                movingLeft = false;
                                movingRight = true;
                            }
                            else if (deltaX <= -value)
                            {
                                touchDownStartPosition = new Vector2(touch.position.x + 2, touch.position.y);
                                movingUp = false;
                                movingDown = false;
                                movingLeft = true;
                                movingRight = false;
                            }

                        }
                        else
                        {
                            // With a movement preference other than 0 and no clamp, left or right
                            // comes only from the finger's side of touchDPadLine, with no
                            // threshold.
                            if (clampOneMovementDirection)
                            {
                                if (deltaX >= value)
                                {
                                    touchDownStartPosition = new Vector2(touch.position.x - 2, touch.position.y);
                                    movingUp = false;
                                    movingDown = false;
                                    movingLeft = false;
                                    movingRight = true;
                                }
                                else if (deltaX <= -value)
                                {
                                    touchDownStartPosition = new Vector2(touch.position.x + 2, touch.position.y);
                                    movingUp = false;
                                    movingDown = false;
                                    movingLeft = true;
                                    movingRight = false;
                                }
                            }
                            else
                            {
                                if (touch.position.x < touchDPadLine)
                                {
                                    movingLeft = true;
                                    movingRight = false;
                                }
                                else
                                {
                                    movingLeft = false;
                                    movingRight = true;
                                }
                            }

                        }
                    }
                    else
                    {
                        // Any other finger this instance follows, such as a fire or jump finger,
                        // clears the direction flags.
                        movingLeft = false;
                        movingRight = false;
                        movingDown = false;
                        movingUp = false;
                    }


                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) // Check if finger is removed
                    {
                        // Lifting the move finger frees its slot, stops motion and zeroes
                        // moveVector.
                        if (touch.fingerId == touchMoveIndex && touchType == TouchType.touchMove)
                        {
                            touchMoveIndex = -1;

                            movingLeft = false;
                            movingRight = false;
                            movingUp = false;
                            movingDown = false;

                            touchDownEndPosition = touch.position;
                            moveVector.x = 0;
                            moveVector.y = 0;

                            // A touch held longer than 0.03 s that ends more than 20 pixels from
                            // the last anchor counts as a swipe. For example, an anchor at 111 and
                            // a lift at 85 is -26, which sets swipe left.
                            if (Time.time - touchDownTime > 0.03f)
                            {

                                if (touchDownEndPosition.x - touchDownStartPosition.x < 0f && Mathf.Abs(touchDownEndPosition.x - touchDownStartPosition.x) > 20)
                                {
                                    swipeRightInputActivated = false;
                                    swipeLeftInputActivated = true;
                                }
                                else if (Mathf.Abs(touchDownEndPosition.x - touchDownStartPosition.x) > 20)
                                {
                                    swipeRightInputActivated = true;
                                    swipeLeftInputActivated = false;
                                }
                                else
                                {
                                    swipeLeftInputActivated = false;
                                    swipeRightInputActivated = false;
                                }
                            }
                        }

                        // Fire and jump slots are freed only by their own instance's finger.
                        if (touch.fingerId == touchFireIndex && touchType == TouchType.touchFire)
                        {
                            touchFireIndex = -1;
                        }


                        if (touch.fingerId == touchJumpIndex && touchType == TouchType.touchJump)
                        {
                            touchJumpIndex = -1;
                        }

                        // The finger is released for this instance whatever its role.
                        ResetJoystick();

                    }
                }
            }
        }

        // A latched swipe or a held horizontal axis keeps the flag on until it has been used; once
        // both stop, the flag and its used mark are cleared.
        if (swipeRightInputActivated || Input.GetAxis("Horizontal") > 0f)
        {
            if (!swipeRightInputUsed)
            {
                swipeRightInputActivated = true;
            }
        }
        else
        {
            swipeRightInputUsed = false;
            swipeRightInputActivated = false;
        }

        if (swipeLeftInputActivated || Input.GetAxis("Horizontal") < 0f)
        {



            if (!swipeLeftInputUsed)
            {
                swipeLeftInputActivated = true;
            }
        }
        else
        {
            swipeLeftInputUsed = false;
            swipeLeftInputActivated = false;
        }

        // Overwrites any actionInputActivated set earlier in this call, so only an owned slot, the
        // keyboard or the gamepad's button keeps it on here.
        if (touchType == TouchType.touchJump)
        {
            if (touchJumpIndex != -1 || (Input.GetButton("Jump")) || keyboardPressed)
            {
                actionInputActivated = true;
            }
            else
            {
                actionInputActivated = false;
            }
        }


        if (touchType == TouchType.touchFire)
        {
            if (touchFireIndex != -1 || Input.GetKey(KeyCode.KeypadEnter) || Input.GetKey("enter") || Input.GetKey("x") || Input.GetKey(KeyCode.Return) || keyboardPressed)
            {
                actionInputActivated = true;
            }
            else
            {
                actionInputActivated = false;
            }
        }

        // The move role reports action only while a finger holds the move slot.
        if (touchType == TouchType.touchMove)
        {
            actionInputActivated = touchMoveIndex != -1;
        }
    }

    private void DrawQuad(Rect position, Color color)
    {
        var texture = new Texture2D(1, 1);
        texture.SetPixel(0, 0, color);
        texture.Apply();
        GUI.skin.box.normal.background = texture;
        GUI.Box(position, GUIContent.none);
    }

    public enum TouchType
    {
        touchMove,
        touchFire,
        touchJump
    }


    /// <summary>
    /// The drag anchor, touch-down time and lift position, shared by the tap, move and swipe code
    /// in FixedUpdate.
    /// </summary>
    private Vector2 touchDownStartPosition;
    private float touchDownTime;
    private Vector2 touchDownEndPosition;
}
