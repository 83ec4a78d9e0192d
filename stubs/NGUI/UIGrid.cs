// Stand-in for NGUI's UIGrid: on the Update after repositionNow is set, lines up its active children.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;

    void Update()
    {
        if (!repositionNow)
            return;
        repositionNow = false;
        int n = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf)
                continue;
            float z = t.localPosition.z;
            // Places children only in one row or column, while NGUI's UIGrid wraps lines after
            // maxPerLine.
            t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(n * cellWidth, 0f, z) : new Vector3(0f, -n * cellHeight, z);
            n++;
        }
    }
}
