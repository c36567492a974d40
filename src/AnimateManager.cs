/*
 * Builds DOTween tweens on this object's transform, Renderer material or CanvasGroup from the
 * inspector list of AnimasiUIControl entries. All of them share one delay, loop and auto-kill
 * setting. PlayTweens runs from Start when autoPlay is set, or can be called by hand. It finds the
 * entry with the longest duration and hooks the completion callback onto that tween only, so
 * listeners fire once for the whole set. ReBackTweens and ReBackTweenWithDelay later play the same
 * tweens backwards, found by their targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AnimateManager : MonoBehaviour {

    //DG.Tween
    private Tweener _longestTween;
    public delegate void Completed();
    /// <summary>
    /// Checked once in PlayTweens, and the hook is added only if a handler is already present. The
    /// hook reads this field when the tween ends, so handlers added after play still run.
    /// </summary>
    public Completed onComplete;

    [SerializeField]
    public AnimasiUIControl[] animasiControls;

    /// <summary>
    /// Start delay in seconds, applied to every tween. Delayed rewinding also falls back to it.
    /// </summary>
    public float delay;

    [SerializeField]
    public bool loop = false;

    [SerializeField]
    public LoopType loopType;

    public bool autoPlay = true;
    public bool AutoKill = true;

    public bool enablePlayBack = true;

    /// <summary>
    /// -1 means reuse delay. DelayerBack overwrites it with delay on first use, so later changes to
    /// delay no longer affect rewinding.
    /// </summary>
    public float delayPlayBack = -1;

    public Tweener GetTweenLongest()
    {
        return _longestTween;
    }

    void Start()
    {
        if (autoPlay)
        {
            PlayTweens();
        }
    }

    public void ReBackTweens()
    {
        print("here");
        if (enablePlayBack)
        {
            // Rewinding only reaches finished tweens when AutoKill is off. Material and canvas-group
            // fades have those as target, so they are rewound separately.
            DOTween.PlayBackwards(this.transform);
            if (this.gameObject.GetComponent<Renderer>() != null) DOTween.PlayBackwards(this.transform.GetComponent<Renderer>().material);
            if (this.gameObject.GetComponent<CanvasGroup>() != null) DOTween.PlayBackwards(this.gameObject.GetComponent<CanvasGroup>());
        }
    }

    public void ReBackTweenWithDelay()
    {
        if (enablePlayBack)
        {
            StartCoroutine(DelayerBack());
        }
    }

    /// <summary>
    /// Waits, then rewinds the same targets as ReBackTweens. The enablePlayBack check is done by
    /// the caller, not here.
    /// </summary>
    IEnumerator DelayerBack()
    {
        
        if (delayPlayBack == -1)
            delayPlayBack = delay;
        
        yield return new WaitForSeconds(delayPlayBack);
        DOTween.PlayBackwards(this.transform);
        if (this.gameObject.GetComponent<Renderer>() != null) DOTween.PlayBackwards(this.transform.GetComponent<Renderer>().material);
        if (this.gameObject.GetComponent<CanvasGroup>() != null) DOTween.PlayBackwards(this.gameObject.GetComponent<CanvasGroup>());
        yield return null;
    }

    public void PlayTweens()
    {
        int longestIndex = 0;
        float durations = 0;
        // Ties go to the later entry because of <=, so durations 1, 2, 2 pick index 2. On an empty
        // list the index stays 0 and the second loop never runs.
        for (int i = 0; i < animasiControls.Length; i++)
        {
            if (durations <= animasiControls[i].duration)
            {
                longestIndex = i;
                durations = animasiControls[i].duration;
            }
        }

        for (int i = 0; i < animasiControls.Length; i++)
        {
            Tweener tween;
            float duration = animasiControls[i].duration;

            if (animasiControls[i].isPunch == false)
            {
                AnimateTipe tipe = animasiControls[i].tipe;
                Vector3 value = animasiControls[i].animateValue;
                bool isAddition = animasiControls[i].isValueAsAddition;

                switch (tipe)
                {
                    case AnimateTipe.move:
                        // Only x and y come from the entry. z is taken from the transform, so the
                        // move keeps its current depth.
                        value.z = transform.GetPositionZ();
                        if (isAddition)
                        {
                            // Additive mode treats the value as an offset: position (3,1) plus
                            // value (2,0) moves to (5,1).
                            value.x += transform.GetPositionX();
                            value.y += transform.GetPositionY();
                        }
                        tween = transform.DOMove(value, duration);
                        break;

                    case AnimateTipe.scale:
                        if (isAddition)
                        {
                            // z is raised by 1, not by localScale.z. Scale (1,1,1) with value
                            // (0.5,0.5,0) grows to (1.5,1.5,1).
                            value.x += transform.localScale.x;
                            value.y += transform.localScale.y;
                            value.z += 1;
                        }
                        tween = transform.DOScale(value, duration);
                        break;

                    case AnimateTipe.rotate:
                        if (isAddition)
                        {
                            // Adds to the world Euler angles: a z rotation of 30 with value
                            // (0,0,45) turns to 75.
                            value += transform.rotation.eulerAngles;
                        }
                        tween = transform.DORotate(value, duration);
                        break;

                    case AnimateTipe.fade:
                        // value.x is the target alpha. The object needs a Renderer, and
                        // Renderer.material gives this object its own material instance.
                        tween = GetComponent<Renderer>().material.DOFade(value.x, duration);
                        break;

                    case AnimateTipe.fadeCanvasGroupUI:
                        tween = GetComponent<CanvasGroup>().DOFade(value.x, duration);
                        break;

                    default:
                        tween = transform.DOMove(value, duration);
                        break;
                }

                if (animasiControls[i].isReverse)
                {
                    // From swaps the ends: the object jumps to the computed value and tweens back
                    // to where it was.
                    tween.From();
                }

            }
            else
            {
                // Punch mode ignores isValueAsAddition and isReverse; the value is a shake around
                // the current state.
                AnimateTipe tipe = animasiControls[i].tipe;
                Vector3 value = animasiControls[i].animateValue;
                switch (tipe)
                {
                    case AnimateTipe.move:
                        // z is zeroed so the shake stays in the x/y plane.
                        value.z = 0;
                        tween = transform.DOPunchPosition(value, duration);
                        break;

                    case AnimateTipe.scale:
                        tween = transform.DOPunchScale(value, duration);
                        break;

                    case AnimateTipe.rotate:
                        tween = transform.DOPunchRotation(value, duration);
                        break;

                    case AnimateTipe.fade:
                        tween = GetComponent<Renderer>().material.DOFade(value.x, duration);
                        break;

                    case AnimateTipe.fadeCanvasGroupUI:
                        tween = GetComponent<CanvasGroup>().DOFade(value.x, duration);
                        break;

                    default:
                        tween = transform.DOMove(value, duration);
                        break;
                }
            }

            if (loop)
            {
                // -1 loops forever. Such tweens never complete, so the hook on the longest one
                // never fires.
                tween.SetLoops(-1, loopType);
            }

            tween.SetDelay(delay);

            if (AutoKill)
            {
                tween.SetAutoKill(true);
            }
            else
            {
                tween.SetAutoKill(false);
            }
            tween.SetEase(animasiControls[i].ease);
            if (i == longestIndex)
            {
                // Only the longest tween carries the callback, so it marks the end of the whole
                // set.
                _longestTween = tween;
				if(onComplete != null)
                	tween.OnComplete(() => { onComplete(); });
            }
        }
    }

    public void SetOnComplete(System.Action action)
    {
        // DOTween keeps one OnComplete callback per tween, so this replaces any hook set in
        // PlayTweens. It needs PlayTweens to have run first.
        _longestTween.OnComplete(() => { action(); });
    }

    public void SetOnCompleteBeforePlay(Completed action)
    {
        // Must run before PlayTweens for the first handler to be hooked, which means before Start
        // when autoPlay is on.
        onComplete += action;
    }

}
