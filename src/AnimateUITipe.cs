using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Each later entry is a more complex animation than the one before.
/// </summary>
public enum AnimateUITipe
{
    move,
    scale,
    rotate,
    fade,fadeCanvasGroup,color,colorOutline//....selanjutnya semakin ke sini semakin kompleks
}
