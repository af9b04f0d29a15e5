using UnityEngine;

/// <summary>
/// Shared input state written by an input source and read by movement scripts.
/// </summary>
[CreateAssetMenu]
public class PlayerControlsScriptableObject : ScriptableObject
{
    public float Horizontal;
    public float Vertical;

    /// <summary>
    /// Arrays are sized by the number of EPlayerButtons values, so adding a value to the enum grows
    /// them.
    /// </summary>
    public bool[] Buttons = new bool[System.Enum.GetNames(typeof(EPlayerButtons)).Length];
    public bool[] ButtonsDown = new bool[System.Enum.GetNames(typeof(EPlayerButtons)).Length];
    public bool[] ButtonsUp = new bool[System.Enum.GetNames(typeof(EPlayerButtons)).Length];

    /// <summary>
    /// 
    /// EPlayerButtons enum has to be linked to the Index of the BOOL
    /// ex.  Buttons[(int)Button] where Button is EPlayerButtons enum
    /// </summary>
    public void SetButton(EPlayerButtons Button, bool Pressed, bool Down, bool Up)
    {
        Buttons[(int)Button] = Pressed;
        ButtonsDown[(int)Button] = Down;
        ButtonsUp[(int)Button] = Up;
    }

    /// <summary>
    /// Sets both Horizontal and Vertical axis at once while normalizing the stored vector2
    /// </summary>
    public void SetAxes(float _Horizontal, float _Vertical)
    {
        Vector2 Norm = new Vector2(_Horizontal, _Vertical);
        // Normalizing keeps diagonal input from being faster, e.g. (1,1) becomes about
        // (0.707,0.707); a zero input stays zero.
        Norm.Normalize();
        Horizontal = Norm.x;
        Vertical = Norm.y;
    }

    /// <summary>
    /// Clears axes and every button flag.
    /// </summary>
    public void Reset()
    {
        Horizontal = 0f;
        Vertical = 0f;
        for (int i = 0; i < Buttons.Length; i++) { Buttons[i] = false; }
        for (int i = 0; i < ButtonsDown.Length; i++) { ButtonsDown[i] = false; }
        for (int i = 0; i < ButtonsUp.Length; i++) { ButtonsUp[i] = false; }
    }

}
