/*
 * Fades a sprite's alpha toward a target alpha using unscaled time, so an overlay can fade in or
 * out. A caller picks the direction and target with FadeInTo or FadeOutTo, then calls LocalUpdate
 * every frame. Each call steps the alpha until it comes within 0.01 of the target, snaps to it and
 * returns to Static. RestoreDefaults makes the sprite transparent at the default depth and speed.
 */
using UnityEngine;

public class BlackScreen : MonoBehaviour
{
    public enum BlackScreenState
    {
        FadeIn,
        Static,
        FadeOut
    }

    /// <summary>
    /// When this is empty, Awake leaves the MeshRenderer's sorting layer as it is.
    /// </summary>
    public string SortingLayerName;

    public BlackScreenState CurrentState = BlackScreenState.Static;

    private OTSprite sprite;
    public float DefaultSpeed = 1.0f;
    public int DefaultDepth = -500;

    private float currentSpeed = 1.0f;
    private float targetAlpha = 1.0f;
    
    void Awake()
    {
        sprite = GetComponent<OTSprite>();

        if (SortingLayerName != string.Empty)
        {
            GetComponent<MeshRenderer>().sortingLayerName = SortingLayerName;
        }
    }

    public void RestoreDefaults()
    {
        // CurrentState is left unchanged, so a fade in progress carries on from alpha 0.
        sprite.alpha = 0f;
        sprite.depth = DefaultDepth;
        currentSpeed = DefaultSpeed;
    }

    public void LocalUpdate()
    {
        if (CurrentState == BlackScreenState.FadeIn)
        {
            // Alpha rises by speed per real second, e.g. speed 1 over a 0.02 s frame adds 0.02.
            // Once it is within 0.01 of the target it snaps and stops, so it never overshoots.
            float newAlpha = sprite.alpha + currentSpeed * Utilities.realDeltaTime;
            
            if (newAlpha > (targetAlpha - 0.01))
            {
                CurrentState = BlackScreenState.Static;
                sprite.alpha = targetAlpha;
            }
            else
            {
                sprite.alpha = newAlpha;
            }
        }
        else if (CurrentState == BlackScreenState.FadeOut)
        {
            float newAlpha = sprite.alpha - currentSpeed * Utilities.realDeltaTime;

            // Mirror of the fade-in step. A start already at or below the target snaps on the
            // first update.
            if (newAlpha < (targetAlpha + 0.01))
            {
                CurrentState = BlackScreenState.Static;
                sprite.alpha = targetAlpha;
            }
            else
            {
                sprite.alpha = newAlpha;
            }
        }
    }

    public void FadeInTo(float? alphaTo, float? alphaFrom = null, float? speed = null, int? depth = null)
    {
        CurrentState = BlackScreenState.FadeIn;

        // A null target means fully opaque; FadeOutTo uses fully transparent instead.
        if (alphaTo.HasValue == false)
        {
            alphaTo = 1f;
        }

        Fade(alphaTo.Value, alphaFrom, speed, depth);
    }

    public void FadeOutTo(float? alphaTo, float? alphaFrom = null, float? speed = null, int? depth = null)
    {
        CurrentState = BlackScreenState.FadeOut;

        if (alphaTo.HasValue == false)
        {
            alphaTo = 0f;
        }

        Fade(alphaTo.Value, alphaFrom, speed, depth);
    }

    /// <summary>
    /// Shared by both directions. A null speed or depth keeps the current value. A null alphaFrom
    /// starts from the sprite's present alpha, so a new fade continues from wherever the last one
    /// stopped.
    /// </summary>
    private void Fade(float alphaTo, float? alphaFrom, float? speed, int? depth)
    {
        targetAlpha = alphaTo;

        if (alphaFrom.HasValue)
        {
            sprite.alpha = alphaFrom.Value;
        }

        if (speed.HasValue)
        {
            currentSpeed = speed.Value;
        }

        if (depth.HasValue)
        {
            sprite.depth = depth.Value;
        }
    }
}
