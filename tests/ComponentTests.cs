/*
 * Builds each reusable component on a fresh GameObject inside Play.Build, then advances time with
 * Play.Wait or single EngineHost.Step frames and checks the results. Building runs the first
 * frame, so every component has started, and begun its tweens, before the first assertion. Waits
 * land just past a tween's end or partway through it. That separates what a component does during
 * its delay, its play and its rewind.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Xunit;

/// <summary>
/// The reusable components, run by the engine stand-in's frames.
/// </summary>
public class ComponentTests
{
    /// <summary>
    /// Places the object at (1,2,5) with a Renderer for fade entries. AutoKill is off so tweens
    /// outlive their end and ReBackTweens can still rewind them. Callers add other components, such
    /// as a CanvasGroup, inside the same build so they exist before Start.
    /// </summary>
    static AnimateManager Manager(params AnimasiUIControl[] entries)
    {
        var go = new GameObject();
        go.AddComponent<Renderer>();
        go.transform.position = new Vector3(1, 2, 5);
        var manager = go.AddComponent<AnimateManager>();
        manager.AutoKill = false;
        manager.animasiControls = entries;
        return manager;
    }

    [Fact]
    public void AnimateManager_plays_every_entry_and_brings_the_object_back()
    {
        AnimateManager manager = null;
        int completed = 0;
        Play.Build(() =>
        {
            manager = Manager(
                new AnimasiUIControl { tipe = AnimateTipe.move, animateValue = new Vector3(3, 0, 9), isValueAsAddition = true },
                new AnimasiUIControl { tipe = AnimateTipe.scale, animateValue = new Vector3(2, 2, 2), isReverse = true, duration = 2 },
                new AnimasiUIControl { tipe = AnimateTipe.rotate, animateValue = new Vector3(0, 0, 30), isPunch = true, duration = 0.5f },
                new AnimasiUIControl { tipe = AnimateTipe.fade, animateValue = new Vector3(0.5f, 0, 0) },
                new AnimasiUIControl { tipe = AnimateTipe.fadeCanvasGroupUI, animateValue = new Vector3(0.5f, 0, 0) });
            manager.gameObject.AddComponent<CanvasGroup>();
            manager.SetOnCompleteBeforePlay(() => completed++);
        });
        var transform = manager.transform;
        var material = manager.GetComponent<Renderer>().material;
        var group = manager.GetComponent<CanvasGroup>();
        // The reversed scale entry starts at its target, so x reads 2 after the first frame and
        // returns to 1 over its two seconds.
        Assert.Equal(2, transform.localScale.x, 1);
        Play.Wait(0.05f);
        // The punch rotation is nonzero at 0.05 s and back at 0 by 1.05 s.
        Assert.NotEqual(0, transform.rotation.eulerAngles.z);

        Play.Wait(1);
        Assert.Equal(new Vector3(4, 2, 5).ToString(), transform.position.ToString());
        Assert.Equal(0, transform.rotation.eulerAngles.z);
        Assert.Equal(0.5f, material.color.a, 3);
        Assert.Equal(0.5f, group.alpha, 3);
        // At 1.05 s the one-second entries have ended but the two-second scale has not, so the
        // callback has not fired.
        Assert.Equal(0, completed);
        Play.Wait(1);
        Assert.Equal(1, transform.localScale.x, 3);
        Assert.Equal(1, completed);

        // The rewind needs 2.1 s to cover the longest entry. It restores the start position
        // (1,2,5), the reversed scale's starting 2 and full alpha on material and group.
        manager.ReBackTweens();
        Play.Wait(2.1f);
        Assert.Equal(new Vector3(1, 2, 5).ToString(), transform.position.ToString());
        Assert.Equal(2, transform.localScale.x, 3);
        Assert.Equal(1, material.color.a, 3);
        Assert.Equal(1, group.alpha, 3);
    }

    [Fact]
    public void AnimateManager_SetOnComplete_waits_for_the_longest_entry()
    {
        AnimateManager manager = null;
        Play.Build(() => manager = Manager(
            new AnimasiUIControl { tipe = AnimateTipe.scale, animateValue = new Vector3(2, 2, 2), duration = 2 },
            new AnimasiUIControl { tipe = AnimateTipe.move, animateValue = new Vector3(3, 0, 0), duration = 1 }));
        int completed = 0;
        // Registered after play began, the callback still waits for the two-second entry: it has
        // not fired at 1.5 s and fires once by 2.1 s.
        manager.SetOnComplete(() => completed++);
        Play.Wait(1.5f);
        Assert.Equal(0, completed);
        Play.Wait(0.6f);
        Assert.Equal(1, completed);
    }

    [Fact]
    public void AnimateUIManager_plays_after_its_delay_and_rewinds_after_it_again()
    {
        AnimateUIManager manager = null;
        int completed = 0;
        Play.Build(() =>
        {
            var go = new GameObject();
            go.AddComponent<RectTransform>().anchoredPosition = new Vector2(10, 0);
            go.AddComponent<Image>();
            go.AddComponent<CanvasGroup>();
            go.AddComponent<Outline>();
            manager = go.AddComponent<AnimateUIManager>();
            manager.AutoKill = false;
            manager.delay = 0.5f;
            manager.animasiControls = new[] {
                new AnimasiControl { tipe = AnimateUITipe.move, animateValue = new Vector3(5, 5, 0), isValueAsAddition = true },
                new AnimasiControl { tipe = AnimateUITipe.color, colorValue = Color.red },
                new AnimasiControl { tipe = AnimateUITipe.fadeCanvasGroup, isReverse = true },
                new AnimasiControl { tipe = AnimateUITipe.colorOutline, colorValue = Color.green },
            };
            manager.SetOnCompleteBeforePlay(() => completed++);
        });
        var rect = manager.GetComponent<RectTransform>();
        var image = manager.GetComponent<Image>();
        var group = manager.GetComponent<CanvasGroup>();
        var outline = manager.GetComponent<Outline>();
        // The reversed canvas-group fade already shows alpha 0 although the 0.5 s delay has not
        // elapsed.
        Assert.Equal(0, group.alpha);
        Play.Wait(0.4f);
        // At 0.4 s, inside the 0.5 s delay, the position has not left x = 10.
        Assert.Equal(10, rect.anchoredPosition.x);

        Play.Wait(1.2f);
        // Comparing through Vector3.ToString rounds each axis, so float noise left by the tween
        // cannot fail the check. 10 plus the added 5 gives 15.
        Assert.Equal(new Vector3(15, 5, 0).ToString(), ((Vector3)rect.anchoredPosition).ToString());
        Assert.Equal(0, image.color.g, 3);
        Assert.Equal(1, group.alpha, 3);
        Assert.Equal(1, outline.effectColor.g, 3);
        Assert.Equal(1, completed);

        // The rewind honours the same 0.5 s delay: x is still 15 at 0.4 s, and the start values
        // are back by 1.6 s.
        manager.ReBackTweenWithDelay();
        Play.Wait(0.4f);
        Assert.Equal(15, rect.anchoredPosition.x, 3);
        Play.Wait(1.2f);
        Assert.Equal(new Vector3(10, 0, 0).ToString(), ((Vector3)rect.anchoredPosition).ToString());
        Assert.Equal(1, image.color.g, 3);
        Assert.Equal(0, group.alpha, 3);
        Assert.Equal(0, outline.effectColor.g, 3);
    }

    [Fact]
    public void AnimatorEx_steps_frames_wraps_and_stops()
    {
        AnimatorEx animator = null;
        int ends = 0;
        var frames = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() };
        Play.Build(() =>
        {
            var go = new GameObject();
            go.AddComponent<SpriteRenderer>();
            animator = go.AddComponent<AnimatorEx>();
            animator.spriteExArray = new[] { new SpriteOfSprite { frames = frames }, new SpriteOfSprite { frames = new List<Sprite> { new Sprite(), new Sprite() } } };
            animator.playSpeed = 0.04f;
            animator.isPlaying = true;
            animator.endCurrentAnimate = () => ends++;
        });
        EngineHost.Step(Play.Frame);
        Assert.Equal(1, animator.currentFrame);
        EngineHost.Step(Play.Frame);
        Assert.Same(frames[1], animator.GetComponent<SpriteRenderer>().sprite);
        // Four more steps run past the third and last frame, wrapping the index to 0 and calling
        // endCurrentAnimate once.
        for (int i = 0; i < 4; i++) EngineHost.Step(Play.Frame);
        Assert.Equal(0, animator.currentFrame);
        Assert.Equal(1, ends);

        // With stopFrame set, the animator halts on that frame within six steps, leaving isPlaying
        // false at index 1.
        animator.stopFrame = 1;
        for (int i = 0; i < 6; i++) EngineHost.Step(Play.Frame);
        Assert.False(animator.isPlaying);
        Assert.Equal(1, animator.currentFrame);

        // An ID past the last entry is expected to clamp to 1, the two-frame entry.
        animator.SetAnimateID(5);
        Assert.Equal(1, animator.currentIDAnimate);
        Assert.Equal(2, animator.GetLength());
        // PrevFrame then NextFrame are expected to land on 1 then 0, the only indices of the
        // two-frame animation.
        animator.PrevFrame();
        Assert.Equal(1, animator.currentFrame);
        animator.NextFrame();
        Assert.Equal(0, animator.currentFrame);
        animator.SetFrame(9);
        Assert.Equal(2, animator.currentFrame);
    }

    [Fact]
    public void Webcam_backdrops_play_the_camera_and_a_new_fade_stops_the_last()
    {
        ImageWeb web = null;
        CameraController camera = null;
        Play.Build(() =>
        {
            var backdrop = new GameObject();
            backdrop.AddComponent<RawImage>();
            web = backdrop.AddComponent<ImageWeb>();
            var screen = new GameObject();
            screen.AddComponent<GUITexture>();
            camera = screen.AddComponent<CameraController>();
        });
        var raw = web.GetComponent<RawImage>();
        var gui = camera.GetComponent<GUITexture>();
        // Start must create a playing webcam texture and hand that same object to the RawImage or
        // GUITexture.
        Assert.Same(web.webcamTexture, raw.texture);
        Assert.True(web.webcamTexture.isPlaying);
        Assert.Same(camera.webcamTexture, gui.texture);
        Assert.True(camera.webcamTexture.isPlaying);

        // Each later fade is checked at its end and again seconds after. A value that holds shows
        // the earlier tween was stopped rather than still overwriting the color.
        web.FadeBlink(1);
        Play.Wait(1);
        Assert.Equal(0.05f, raw.color.r, 2);
        Play.Wait(0.5f);
        web.FadeToSemiBlack();
        Play.Wait(0.7f);
        Assert.Equal(0.2f, raw.color.r, 3);
        Play.Wait(2);
        Assert.Equal(0.2f, raw.color.r, 3);
        web.FadeToBlack();
        Play.Wait(1.6f);
        Assert.Equal(0.3f, raw.color.r, 3);

        camera.FadeBlink(1);
        Play.Wait(0.5f);
        camera.FadeToBlack();
        Play.Wait(1.6f);
        Assert.Equal(0, gui.color.r, 3);
        Play.Wait(1);
        Assert.Equal(0, gui.color.r, 3);
    }
}
