/*
 * Flip-book sprite animation. Each SpriteOfSprite holds one clip's frames, currentIDAnimate picks
 * the clip, and every Update shows currentFrame on the SpriteRenderer. While isPlaying is set, a
 * timer steps the frame forward, wraps to 0 at the clip's end and raises endCurrentAnimate.
 * stopFrame halts playback at a chosen frame.
 */
using System.Collections.Generic;
using UnityEngine;
[RequireComponent(typeof(SpriteRenderer))]
public class AnimatorEx : MonoBehaviour
{
    public delegate void EndCurrentAnimate();
    public EndCurrentAnimate endCurrentAnimate;
    
    public bool isPlaying = false;
    public int currentFrame = 0;
    protected float timer = 0f;
    public bool isEndBack = false;
    Sprite currentSprite;

    public float playSpeed = 1;
    /// <summary>
    /// -1 never matches a frame, so playback then stops only when isPlaying is cleared.
    /// </summary>
    public int stopFrame = -1;
    public SpriteOfSprite[] spriteExArray;

    public int currentIDAnimate = 0;
    public void SetAnimateID(int id)
    {
        // Only the upper bound is clamped. The frame restarts at 0 for the new clip.
        if(id >= spriteExArray.Length)
        {
            id = spriteExArray.Length - 1;
        }
        currentIDAnimate = id;
        currentFrame = 0;
    }

    void Update()
    {
        FrameUpdate();
    }
    protected virtual void FrameUpdate()
    { 
        if(spriteExArray.Length > 0)
        {
            if (currentFrame < spriteExArray[currentIDAnimate].frames.Count)
                this.GetComponent<SpriteRenderer>().sprite = spriteExArray[currentIDAnimate].frames[currentFrame];

            if (currentFrame == stopFrame)
            { 
                isPlaying = false;
                if(isEndBack)
                {
                    currentFrame = 0;
                }
            }

            if (isPlaying)
            {
                // The timer grows by the fixed step per Update, not by frame time. With a step of
                // 0.02 and playSpeed 0.1, the frame advances about every fifth Update.
                timer += Time.fixedDeltaTime;
            }
            if (timer >= playSpeed)
            {
                timer = 0;
                if (currentFrame >= spriteExArray[currentIDAnimate].frames.Count - 1)
                {
                    currentFrame = 0;
                    if (endCurrentAnimate != null)
                        endCurrentAnimate();
                }
                else
                {
                    currentFrame++;
                }
            }
        }
        
    }

    public void SetFrame(int id)
    {
        // Clamps to Count, one past the last frame. That index is not drawn, and the next step
        // wraps to 0 and raises endCurrentAnimate.
        if(id > spriteExArray[currentIDAnimate].frames.Count)
        {
            id = spriteExArray[currentIDAnimate].frames.Count;
        }
        currentFrame = id;
    }

    public void NextFrame()
    {
        int value = currentFrame;
        value++;

        if(value >= spriteExArray[currentIDAnimate].frames.Count)
        {
            value = 0;
        }

        currentFrame = value;
    }

    public void PrevFrame()
    {
        int value = currentFrame;
        value--;

        if (value < 0)
        {
            value = spriteExArray[currentIDAnimate].frames.Count - 1;
        }

        currentFrame = value;
    }

    public int GetLength()
    {
        return spriteExArray[currentIDAnimate].frames.Count;
    }

}
[System.Serializable]
public class SpriteOfSprite
{
    public List<Sprite> frames;
}
