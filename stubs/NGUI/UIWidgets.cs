// Stand-ins for NGUI's widgets and panels: they hold their values; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = "";
    public Color effectColor = Color.black;
}

public class UISprite : UIWidget
{
    public string spriteName;
    public UIAtlas atlas;
}

public class UIAtlas : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
    public int depth;
    public float alpha = 1f;
}

public class UIScrollView : MonoBehaviour
{
    // a scroll view always has its own panel
    public UIPanel panel
    {
        get
        {
            UIPanel p = GetComponent<UIPanel>();
            return p != null ? p : gameObject.AddComponent<UIPanel>();
        }
    }
}

public class UIScrollBar : MonoBehaviour
{
    public float value;
}

public class UIButton : MonoBehaviour
{
    // a disabled button takes no clicks (see UIEventListener)
    public bool isEnabled = true;
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UIToggle : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    // toggles of one group (not 0) are exclusive: switching one on switches the others off
    public int group;
    [SerializeField] private bool _bValue;
    static List<UIToggle> _list = new List<UIToggle>();

    void OnEnable() { _list.Add(this); }
    void OnDisable() { _list.Remove(this); }

    public bool value
    {
        get { return _bValue; }
        set
        {
            if (_bValue == value)
                return;
            _bValue = value;
            if (value && group != 0)
            {
                foreach (UIToggle t in _list.ToArray())
                    if (t != this && t.group == group)
                        t.value = false;
            }
            EventDelegate.Execute(onChange);
        }
    }
}
