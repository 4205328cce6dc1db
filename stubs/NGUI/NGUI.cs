// Stand-ins for NGUI's widgets, root, panel, NGUITools and tweens: state only, tweens move their transform over the frames.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    /// <summary>
    /// Does nothing here; in NGUI it snaps the widget to whole pixels and sizes sprites to their
    /// own dimensions.
    /// </summary>
    public void MakePixelPerfect()
    {
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}

public class UILabel : UIWidget
{
    public string text;
}

public class UIRoot : MonoBehaviour
{
    public int activeHeight = 720;
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

public static class NGUITools
{
    // NGUI 立即解除父子关系，销毁仍在帧末
    public static void Destroy(Object obj)
    {
        if (obj != null)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.parent = null;
            }
            Object.Destroy(obj);
        }
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    private float m_nFactor;
    private float m_nDelayLeft;
    private bool m_bStarted;

    public void ResetToBeginning()
    {
        m_bStarted = false;
        m_nFactor = 0f;
        Sample(0f);
    }

    protected void Update()
    {
        if (!m_bStarted)
        {
            m_bStarted = true;
            m_nDelayLeft = delay;
        }
        if (m_nDelayLeft > 0f)
        {
            m_nDelayLeft -= Time.deltaTime;
            return;
        }
        // The tween plays once and linearly here; NGUI's tweener also shapes the factor through an
        // animation curve and can loop or ping-pong.
        m_nFactor += duration > 0f ? Time.deltaTime / duration : 1f;
        if (m_nFactor >= 1f)
        {
            m_nFactor = 1f;
            Sample(1f);
            enabled = false;
        }
        else
        {
            Sample(m_nFactor);
        }
    }

    protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float factor)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}
