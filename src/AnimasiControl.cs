/*
 * Serializable settings for one AnimateUIManager tween: kind, target vector or color, punch,
 * reverse and additive flags, easing and duration in seconds.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

[System.Serializable]
public class AnimasiControl
{
    [SerializeField]
    public AnimateUITipe tipe;

    [SerializeField]
    public Vector3 animateValue;

    [SerializeField]
    public Color colorValue;

    [SerializeField]
    public bool isPunch;

    [SerializeField]
    public bool isReverse;

    [SerializeField]
    public bool isValueAsAddition;

    [SerializeField]
    public Ease ease;

    [SerializeField]
    public float duration = 1f;

}
