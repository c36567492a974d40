/*
 * Serializable settings for one AnimateManager tween: kind, target vector, punch, reverse and
 * additive flags, easing and duration in seconds.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

[System.Serializable]
public class AnimasiUIControl
{
    [SerializeField]
    public AnimateTipe tipe;

    [SerializeField]
    public Vector3 animateValue;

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
