/*
 * Left, Right, Up and Down take 0 to 3; Click, ShowTip and None continue as 4 to 6.
 */
using UnityEngine;

public enum Gesture
{
    Left=0,
    Right,
    Up,
    Down,
    Click,
    ShowTip,
    None
}
