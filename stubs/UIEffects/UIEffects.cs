// Stand-in for the UI effect components BetterOutline, GradientColor and CharacterSpacing (text
// effects drawn by the UI): Behaviours with the fields the game touches.
using UnityEngine;

public class BetterOutline : MonoBehaviour { }
public class GradientColor : MonoBehaviour { }
public class CharacterSpacing : MonoBehaviour { public float finalAlignmentOffset; }
