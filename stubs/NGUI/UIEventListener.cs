// Stand-in for NGUI's UIEventListener: turns the OnClick / OnSelect messages into delegate calls.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public System.Action<GameObject> onClick;
    public System.Action<GameObject, bool> onSelect;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    // delegates are not serialized: a clone starts without them
    internal override void Cloned()
    {
        base.Cloned();
        onClick = null;
        onSelect = null;
    }

    void OnClick()
    {
        UIButton btn = GetComponent<UIButton>();
        if (btn != null && !btn.isEnabled)
            return;
        if (onClick != null)
            onClick(gameObject);
    }

    void OnSelect(bool bSelected)
    {
        if (onSelect != null)
            onSelect(gameObject, bSelected);
    }
}
