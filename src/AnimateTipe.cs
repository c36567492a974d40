using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each later entry is a more complex animation than the one before.
/// </summary>
public enum AnimateTipe
{
    move,
    scale,
    rotate,
	fade,fadeCanvasGroupUI//.... selanjutnya semakin ke sini semakin kompleks
}
