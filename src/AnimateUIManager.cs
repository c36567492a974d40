/*
 * UI version of AnimateManager. It builds DOTween tweens from AnimasiControl entries on this
 * object's RectTransform, MaskableGraphic, Outline or CanvasGroup, including color tweens driven
 * by colorValue. PlayTweens, started from Start when autoPlay is set, creates all tweens at once
 * with a shared delay, loop and auto-kill setting. It attaches the completion callback only to the
 * tween with the longest duration. ReBackTweens and ReBackTweenWithDelay rewind the tweens by
 * looking up each possible target on this object. With AutoKill on, tweens that have already
 * finished are gone and cannot be rewound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AnimateUIManager : MonoBehaviour {

    //DG.Tween
    private Tweener _longestTween;
    public delegate void Completed();
    /// <summary>
    /// Checked once in PlayTweens, and the hook is added only if a handler is already present. The
    /// hook reads the field when the tween ends, so handlers added later still run.
    /// </summary>
    public Completed onComplete;

    [SerializeField]
    public AnimasiControl[] animasiControls;

    /// <summary>
    /// Start delay in seconds shared by all tweens. Delayed rewinding also falls back to it.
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
    /// -1 means reuse delay. The first delayed rewind stores delay here, so later changes to delay
    /// do not affect rewinding.
    /// </summary>
    public float delayPlayBack = -1;

    public Tweener GetTweenLongest()
    {
        return _longestTween;
    }

    void Start()
    {
        if(autoPlay)
        {
            PlayTweens();
        }
    }

    public void ReBackTweens()
    {
        print("here");
        if (enablePlayBack)
        {
            // RectTransform tweens have this same component as their target, so rewinding by
            // transform also covers anchored moves and punches. The other lookups cover fade and
            // color targets.
            DOTween.PlayBackwards(this.transform);
            if (this.gameObject.GetComponent<CanvasGroup>() != null) DOTween.PlayBackwards(this.gameObject.GetComponent<CanvasGroup>());
            if (this.gameObject.GetComponent<MaskableGraphic>() != null) DOTween.PlayBackwards(this.gameObject.GetComponent<MaskableGraphic>());
            if (this.gameObject.GetComponent<Outline>()!= null) DOTween.PlayBackwards(this.gameObject.GetComponent<Outline>());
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
    /// Waits, then rewinds the same targets as ReBackTweens. enablePlayBack is checked by the
    /// caller.
    /// </summary>
    IEnumerator DelayerBack()
    {
        Debug.Log("HEREEEEEEEEEEEEEEEEEEEEEEE");
        if (delayPlayBack == -1)
            delayPlayBack = delay;
        
        yield return new WaitForSeconds(delayPlayBack);
        DOTween.PlayBackwards(this.transform);
        if(this.gameObject.GetComponent<CanvasGroup>() != null) DOTween.PlayBackwards(this.gameObject.GetComponent<CanvasGroup>());
        if (this.gameObject.GetComponent<MaskableGraphic>() != null) DOTween.PlayBackwards(this.gameObject.GetComponent<MaskableGraphic>());
        if (this.gameObject.GetComponent<Outline>() != null) DOTween.PlayBackwards(this.gameObject.GetComponent<Outline>());
        yield return null;
    }

    public void PlayTweens()
    {
        int longestIndex = 0;
        float durations = 0;
        // Ties go to the later entry because of <=, so durations 3, 1, 3 pick index 2. An empty
        // list leaves index 0 and skips the second loop.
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
                AnimateUITipe tipe = animasiControls[i].tipe;
                Vector3 value = animasiControls[i].animateValue;
                bool isAddition = animasiControls[i].isValueAsAddition;

                switch (tipe)
                {
                    case AnimateUITipe.move:
                        // Moves work in anchored position, not world space. Additive mode adds the
                        // current anchoredPosition: value (0,-20) from (10,0) ends at (10,-20).
                        if (isAddition)
                        {
                            value.x += GetComponent<RectTransform>().anchoredPosition.x;
                            value.y += GetComponent<RectTransform>().anchoredPosition.y;
                        }
                        // DOAnchorPos takes a Vector2, so value.z is dropped.
                        tween = GetComponent<RectTransform>().DOAnchorPos(value, duration);
                        break;

                    case AnimateUITipe.scale:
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

                    case AnimateUITipe.rotate:
                        if (isAddition)
                        {
                            // Adds to the world Euler angles: a z rotation of 30 with value
                            // (0,0,45) ends at 75.
                            value += transform.rotation.eulerAngles;
                        }
                        tween = transform.DORotate(value, duration);
                        break;

                    case AnimateUITipe.fade:
                        // value.x is the target alpha of the MaskableGraphic, such as an Image or
                        // Text.
                        tween = GetComponent<MaskableGraphic>().DOFade(value.x, duration);
                        break;

                    case AnimateUITipe.fadeCanvasGroup:
                        tween = GetComponent<CanvasGroup>().DOFade(value.x, duration);
                        break;

                    case AnimateUITipe.color:
                        // The color modes ignore animateValue and additive mode and tween to
                        // colorValue, alpha included.
                        tween = GetComponent<MaskableGraphic>().DOColor(animasiControls[i].colorValue, duration);
                        break;

                    case AnimateUITipe.colorOutline:
                        tween = GetComponent<Outline>().DOColor(animasiControls[i].colorValue, duration);
                        break;

                    default:
                        tween = transform.DOMove(value, duration);
                        break;
                }

                if (animasiControls[i].isReverse)
                {
                    // From swaps the ends: the object jumps to the computed value and tweens back
                    // to its current state.
                    tween.From();
                }

            }
            else
            {
                // Punch mode ignores isValueAsAddition and isReverse.
                AnimateUITipe tipe = animasiControls[i].tipe;
                Vector3 value = animasiControls[i].animateValue;
                switch (tipe)
                {
                    case AnimateUITipe.move:
                        // z is zeroed so the shake stays in the UI plane.
                        value.z = 0;
                        tween = GetComponent<RectTransform>().DOPunchPosition(value, duration);
                        break;

                    case AnimateUITipe.scale:
                        tween = GetComponent<RectTransform>().DOPunchScale(value, duration);
                        break;

                    case AnimateUITipe.rotate:
                        tween = GetComponent<RectTransform>().DOPunchRotation(value, duration);
                        break;

                    case AnimateUITipe.fade:
                        // Punch-mode fade tweens a Renderer material's alpha, so the object needs
                        // a Renderer here.
                        tween = GetComponent<Renderer>().material.DOFade(value.x, duration);
                        break;

                    case AnimateUITipe.fadeCanvasGroup:
                        tween = GetComponent<CanvasGroup>().DOFade(value.x, duration);
                        break;

                    case AnimateUITipe.color:
                        // DOBlendableColor adds its change onto the graphic's color, so it can run
                        // together with other color tweens on the same graphic.
                        tween = GetComponent<MaskableGraphic>().DOBlendableColor(animasiControls[i].colorValue, duration);
                        break;

                    case AnimateUITipe.colorOutline:
                        tween = GetComponent<Outline>().DOColor(animasiControls[i].colorValue, duration);
                        break;

                    default:
                        tween = transform.DOMove(value, duration);
                        break;
                }
            }

            if(loop)
            {
                // -1 repeats forever. An endless tween never completes, so the onComplete hook
                // never fires.
                tween.SetLoops(-1, loopType);
            }

            tween.SetDelay(delay);

            if(AutoKill )
            {
                tween.SetAutoKill(true);
            }
            else
            {
                tween.SetAutoKill(false);
            }
            tween.SetEase(animasiControls[i].ease);
            if(i == longestIndex)
            {
                // Only the longest tween carries the callback, so listeners run once for the whole
                // set.
                _longestTween = tween;

                if(onComplete != null)
                    tween.OnComplete(()=> { onComplete(); });
            }
        }
    }

    public void SetOnComplete(System.Action action)
    {
        // DOTween keeps one OnComplete callback per tween, so this replaces the hook added in
        // PlayTweens. It needs PlayTweens to have run first.
        _longestTween.OnComplete(()=> { action(); });
    }

    public void SetOnCompleteBeforePlay(Completed action)
    {
        // Must run before PlayTweens for the first handler to be hooked, which means before Start
        // when autoPlay is on.
        onComplete += action;
    }

}
