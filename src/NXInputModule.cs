using System;
using UnityEngine;
using UnityEngine.EventSystems;

public enum InputMethod
{
    GAMEPAD,
    KEYBOARD,
    TOUCHSCREEN
}

public class NXInputModule : BaseInputModule
{
    public PersistInputDataContainer Game;
    private float currentDelay = 0f;

    public float RepeatDelay = .06f;
    public NXRootModule NXRoot = null;
    public PlayerControlsScriptableObject[] Players = null;
    private bool disabledInput = false;
    public int playerNumberReq = 0;
    private int playerInputs = 0;
    private int appletShowed = 0;
    public static InputMethod method =
#if MOBILE_INPUT
		InputMethod.TOUCHSCREEN;
#else
        InputMethod.GAMEPAD;
#endif
    private bool forceApplet = false;

    #region legacy emulation

    private Boolean _horizontalAxisWasZero = true;
    private Boolean _verticalAxisWasZero = true;

    #endregion

    public override bool IsModuleSupported()
    {
        return true;
    }

    public override void ActivateModule()
    {
        base.ActivateModule();

        GameObject go = eventSystem.currentSelectedGameObject;
        if (go == null)
            go = eventSystem.firstSelectedGameObject;

        eventSystem.SetSelectedGameObject(null, GetBaseEventData());
        eventSystem.SetSelectedGameObject(go, GetBaseEventData());
    }

    public override void DeactivateModule()
    {
        base.DeactivateModule();
        eventSystem.SetSelectedGameObject(null, GetBaseEventData());
    }

    /// <summary>
    /// Process all input for the EventSystem.
    /// </summary>
    public override void Process()
    {
        if (disabledInput) return;

        if (SendUpdateEvent())
            return;

        if (!eventSystem.sendNavigationEvents)
            return;

        if (SendMoveEvent())
            return;

        if (SendSubmitOrCancelEvent())
            return;
    }

    private bool SendUpdateEvent()
    {
        if (eventSystem.currentSelectedGameObject == null)
            return false;

        BaseEventData data = GetBaseEventData();
        ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.updateSelectedHandler);
        return data.used;
    }

    private bool SendSubmitOrCancelEvent()
    {
        if (eventSystem.currentSelectedGameObject == null)
            return false;

        BaseEventData data = GetBaseEventData();
        var submit = GetButtonDown(EPlayerButtons.Confirm);
        var cancel = GetButtonDown(EPlayerButtons.Back);
        if (submit)
        {
            for (int i = 0; i < Players.Length; i++)
            {
                Players[i].Reset();
            }

            ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.submitHandler);
        }
        else if (cancel)
        {
            for (int i = 0; i < Players.Length; i++)
            {
                Players[i].Reset();
            }

            ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.cancelHandler);
        }

        return data.used;
    }

    public Boolean GetButtonDown(EPlayerButtons Button, bool CheckDelay = false)
    {
        if (currentDelay > 0.0f && CheckDelay) return false;
        Boolean Button_Pressed = false;
        if (playerNumberReq == 0)
        {
            playerNumberReq = 1;
        }

        for (int i = 0; i < Players.Length; i++)
        {
            if (i < playerNumberReq)
            {
                Button_Pressed |= Players[i].ButtonsDown[(int) Button];
            }
        }

        switch (Button)
        {
            case EPlayerButtons.Pause:
                Button_Pressed |= Input.GetKeyDown(KeyCode.Joystick1Button7);
                Button_Pressed |= Input.GetKeyDown(KeyCode.Escape);
                break;
            case EPlayerButtons.Back:
                Button_Pressed |= Input.GetKeyDown(KeyCode.Escape);
                Button_Pressed |= Input.GetKeyDown(KeyCode.Joystick1Button1);
                break;
            case EPlayerButtons.Confirm:
                Button_Pressed |= Input.GetKeyDown(KeyCode.Return);
                Button_Pressed |= Input.GetKeyDown(KeyCode.Joystick1Button0);
                break;
            case EPlayerButtons.NextWorld:
                Button_Pressed |= Input.GetKeyDown(KeyCode.PageDown);
                Button_Pressed |= Input.GetKeyDown(KeyCode.RightShift);
                Button_Pressed |= Input.GetKeyDown(KeyCode.RightControl);
                Button_Pressed |= Input.GetKeyDown(KeyCode.Joystick1Button5);
                break;
            case EPlayerButtons.PrevWorld:
                Button_Pressed |= Input.GetKeyDown(KeyCode.PageUp);
                Button_Pressed |= Input.GetKeyDown(KeyCode.LeftShift);
                Button_Pressed |= Input.GetKeyDown(KeyCode.LeftControl);
                Button_Pressed |= Input.GetKeyDown(KeyCode.Joystick1Button4);
                break;
            case EPlayerButtons.SwitchSingleCoop:
                Button_Pressed |= Input.GetKeyDown(KeyCode.Joystick1Button2);
                Button_Pressed |= Input.GetKeyDown(KeyCode.X);
                break;
        }

        return Button_Pressed;
    }

    public Boolean GetButton(EPlayerButtons Button)
    {
        Boolean Button_Pressed = false;
        if (playerNumberReq == 0)
        {
            playerNumberReq = 1;
        }

        for (int i = 0; i < Players.Length; i++)
        {
            if (i < playerNumberReq)
            {
                Button_Pressed |= Players[i].Buttons[(int) Button];
            }
        }

        return Button_Pressed;
    }

    public float GetHorizontal()
    {
        if (currentDelay > 0f) return 0f;
        float Horizontal = 0f;
        if (Players.Length > 0)
        {
            Horizontal = Players[0].Horizontal;
        }

        if (Players.Length > 1 && Mathf.Approximately(Horizontal, 0))
        {
            Horizontal = Players[1].Horizontal;
        }

        return Horizontal;
    }

    public float GetVertical()
    {
        if (currentDelay > 0f) return 0f;
        float Vertical = 0f;
        if (Players.Length > 0)
        {
            Vertical = Players[0].Vertical;
        }

        if (Players.Length > 1 && Mathf.Approximately(Vertical, 0))
        {
            Vertical = Players[1].Vertical;
        }

        return Vertical;
    }

    public bool isAxisHold(EPlayerButtons Button, int playerIndex = 0)
    {
        switch (Button)
        {
            case EPlayerButtons.Right:
                if (Players[playerIndex].Horizontal > 0)
                {
                    return true;
                }

                return false;
            case EPlayerButtons.Left:
                if (Players[playerIndex].Horizontal < 0)
                {
                    return true;
                }

                return false;
            case EPlayerButtons.Down:
                if (Players[playerIndex].Vertical < 0)
                {
                    return true;
                }

                return false;
            case EPlayerButtons.Up:
                if (Players[playerIndex].Vertical > 0)
                {
                    return true;
                }

                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// Disables the input.
    /// </summary>
    public void disableInput()
    {
        disabledInput = true;
    }

    /// <summary>
    /// Enables the input.
    /// </summary>
    public void enableInput()
    {
        disabledInput = false;
    }

    /// <summary>
    /// Gets the number of the input.
    /// </summary>
    public int getNumberOfInput()
    {
        return playerInputs;
    }

    public int getAppletShowed()
    {
        return appletShowed;
    }

    public void setNumberOfPlayers(int playerNumber)
    {
        if (playerNumber != 1 && playerNumber != 2) return;
        appletShowed = 0;
        playerNumberReq = playerNumber;
    }

    public void RepeatDelayActive()
    {
        currentDelay = RepeatDelay;
    }

    #region NX InputModule Cursors
    private bool SendMoveEvent()
    {
        Vector2 m = new Vector2();
        if (_horizontalAxisWasZero)
            m.x = GetHorizontal();
        _horizontalAxisWasZero = Mathf.Approximately(m.x, 0f);

        if (_verticalAxisWasZero)
            m.y = GetVertical();
        _verticalAxisWasZero = Mathf.Approximately(m.y, 0f);

        if (currentDelay > 0.0f)
            m = Vector2.zero;
        var data = GetAxisEventData(m.x, m.y, 0.005f);

        if (!Mathf.Approximately(data.moveVector.x, 0f) || !Mathf.Approximately(data.moveVector.y, 0f))
        {
            RepeatDelayActive();
            ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.moveHandler);
        }

        return data.used;
    }

    private void checkButton(String ButtonName, Int32 Player, EPlayerButtons Button)
    {
        Players[Player].SetButton(Button, Input.GetButton(ButtonName), Input.GetButtonDown(ButtonName),
            Input.GetButtonUp(ButtonName));
    }

    private void Update()
    {
        if (disabledInput) return;

        if (currentDelay > 0)
        {
            currentDelay -= Time.unscaledDeltaTime;
        }

        for (int i = 0; i < Players.Length; i++)
        {
            Players[i].Reset();
        }

        if (Players.Length > 0)
        {
            if (Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
            {
                if (method == InputMethod.KEYBOARD || method == InputMethod.TOUCHSCREEN)
                    method = InputMethod.GAMEPAD;
            }

            if (Input.GetAxisRaw("HorizontalKeyboard") != 0 || Input.GetAxisRaw("VerticalKeyboard") != 0)
            {
                if (method == InputMethod.GAMEPAD)
                    method = InputMethod.KEYBOARD;
            }

            if (method == InputMethod.GAMEPAD)
                Players[0].SetAxes(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
            else
                Players[0].SetAxes(Input.GetAxisRaw("HorizontalKeyboard"), Input.GetAxisRaw("VerticalKeyboard"));
        }

        if (Players.Length > 1)
        {
            Players[1].SetAxes(Input.GetAxisRaw("Horizontal2"), Input.GetAxisRaw("Vertical2"));
        }
    }

    public void ForceControllerApplet()
    {
        forceApplet = true;
    }

    #endregion
}
