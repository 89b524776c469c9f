// Replacement for the parts of NGUI (an asset-store UI kit that can't be had here) that the scripts
// call: labels, sprites and sliders hold the values the host shows, and the tweens really move.
using UnityEngine;

public class UILabel : MonoBehaviour { public string text; }
public class UISprite : MonoBehaviour { public float fillAmount = 1; }
public class UISlider : MonoBehaviour { public float value; }

/// <summary>Runs from 0 to 1 over duration while enabled: once, or back and forth for PingPong.</summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, PingPong }
    public Style style;
    public float duration = 1;
    float elapsed;

    public void ResetToBeginning()
    {
        elapsed = 0;
        Apply(0);
    }
    protected void Update()
    {
        elapsed += Time.deltaTime;
        float t = elapsed / duration;
        if (style == Style.Once && t >= 1) enabled = false;
        Apply(style == Style.Once ? Mathf.Clamp(t, 0, 1) : 1 - Mathf.Abs(1 - t % 2));
    }
    protected abstract void Apply(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Apply(float factor) => transform.localPosition = Vector3.Lerp(from, to, factor);
}

public class TweenScale : UITweener
{
    public Vector3 from = new Vector3(1, 1, 1), to = new Vector3(1, 1, 1);
    protected override void Apply(float factor) => transform.localScale = Vector3.Lerp(from, to, factor);
}
