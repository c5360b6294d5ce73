// Stand-in for the UI plug-in (NGUI): the widgets, tweens and delegates that the project's scripts
// call. Nothing is drawn; each keeps the state that a real widget would show.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1;
}

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }
}

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback mCallback;

    public EventDelegate(Callback callback)
    {
        mCallback = callback;
    }

    public static void Add(List<EventDelegate> list, Callback callback)
    {
        list.Add(new EventDelegate(callback));
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
        {
            d.mCallback();
        }
    }
}

// Tweens its colour from the current one to the target over the duration, in Update.
public class TweenColor : MonoBehaviour
{
    private Color mFrom;
    private Color mTo;
    private float mStart;
    private float mDuration;

    public Color color = Color.white;

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tween = go.GetComponent<TweenColor>() ?? go.AddComponent<TweenColor>();
        tween.mFrom = tween.color;
        tween.mTo = color;
        tween.mStart = Time.time;
        tween.mDuration = duration;
        tween.enabled = true;
        return tween;
    }

    void Update()
    {
        float factor = mDuration > 0 ? (Time.time - mStart) / mDuration : 1;
        color = Color.Lerp(mFrom, mTo, factor);
        if (factor >= 1)
        {
            enabled = false;
        }
    }
}

// Hover and press tween the target's colour; release and leave tween it back to the default.
public class UIButtonColor : MonoBehaviour
{
    protected bool mStarted;
    protected bool mHighlighted;

    public GameObject tweenTarget;
    public Color defaultColor = Color.white;
    public Color hover = new Color(0.88f, 0.78f, 0.59f);
    public Color pressed = new Color(0.72f, 0.64f, 0.48f);

    void Start()
    {
        if (!mStarted)
        {
            mStarted = true;
            Init();
        }
    }

    protected void Init()
    {
        if (tweenTarget == null)
        {
            tweenTarget = gameObject;
        }
    }

    protected virtual void OnEnable()
    {
        if (mStarted)
        {
            OnHover(mHighlighted);
        }
    }

    public virtual void OnHover(bool isOver)
    {
        Start();
        TweenColor.Begin(tweenTarget, 0.15f, isOver ? hover : defaultColor);
        mHighlighted = isOver;
    }

    public virtual void OnPress(bool isPressed)
    {
        Start();
        TweenColor.Begin(tweenTarget, 0.15f, isPressed ? pressed : (mHighlighted ? hover : defaultColor));
    }
}

public class UIPopupList : MonoBehaviour
{
    private string mValue;

    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public string value
    {
        get { return mValue; }
        set
        {
            if (mValue == value)
            {
                return;
            }
            mValue = value;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}

public class Localization : MonoBehaviour
{
    private string mLanguage;

    public static Localization instance;

    public TextAsset[] languages;

    void Awake()
    {
        instance = this;
    }

    // Setting it selects the language asset of that name; a name with no asset is ignored.
    public string currentLanguage
    {
        get { return mLanguage; }
        set
        {
            foreach (TextAsset asset in languages)
            {
                if (asset != null && asset.name == value)
                {
                    mLanguage = value;
                }
            }
        }
    }
}
