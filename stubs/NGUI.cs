// Stand-in for the NGUI HUD kit: widgets and panels keep their alpha and text, buttons are
// behaviours that can be disabled, and tweens move a value over their duration in frames.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public float alpha = 1;
}

public class UIPanel : UIRect { }

public class UI2DSprite : UIRect { }

public class UILabel : UIRect
{
    public string text = "";
}

public class UIButton : MonoBehaviour { }

/// <summary>
/// Plays the tweens of its target.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;

    public void Play(bool forward)
    {
        foreach (var tween in tweenTarget.transform.GetComponents<UITweener>())
            tween.Play(forward);
    }
}

/// <summary>
/// Moves its value from its start (factor 0) to its end (factor 1), or back, over duration
/// seconds, one step a frame while enabled; it disables itself at the end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration;
    private float factor;
    private bool forward = true;

    public void Play(bool forward)
    {
        this.forward = forward;
        enabled = true;
    }

    void Update()
    {
        float end = forward ? 1 : 0;
        factor = duration > 0 ? Mathf.Clamp(factor + (2 * end - 1) * Time.deltaTime / duration, 0, 1) : end;
        Sample(factor);
        if (factor == end)
            enabled = false;
    }

    protected abstract void Sample(float factor);

    /// <summary>
    /// Plays a tween of the object from the beginning, its ends set by setEnds; a duration of 0
    /// sets its end at once.
    /// </summary>
    protected static T Begin<T>(GameObject gameObject, float duration, System.Action<T> setEnds) where T : UITweener
    {
        T tween = gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
        setEnds(tween);
        tween.duration = duration;
        tween.factor = 0;
        tween.Play(true);
        if (duration <= 0)
            tween.Update();
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }

    public static TweenScale Begin(GameObject gameObject, float duration, Vector3 scale)
    {
        return Begin<TweenScale>(gameObject, duration, tween => { tween.from = tween.transform.localScale; tween.to = scale; });
    }
}

/// <summary>
/// Tweens the alpha of the widget or panel on its object.
/// </summary>
public class TweenPanelAlpha : UITweener
{
    public float from, to;

    protected override void Sample(float factor) { GetComponent<UIRect>().alpha = Mathf.Lerp(from, to, factor); }

    public static TweenPanelAlpha Begin(GameObject gameObject, float duration, float alpha)
    {
        return Begin<TweenPanelAlpha>(gameObject, duration, tween => { tween.from = tween.GetComponent<UIRect>().alpha; tween.to = alpha; });
    }
}
