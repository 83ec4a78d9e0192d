/*
 * Shows or hides a list of objects each frame depending on whether a tracked world object lies
 * near the main camera's view.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonoObjActiveController : MonoBehaviour
{
    public GameObject Obj;
    public List<GameObject> ActiveObjList = new List<GameObject>();
    /// <summary>
    /// Margin in viewport units on each side, so the accepted band is -1 to 2 on both axes, a whole
    /// view beyond each edge.
    /// </summary>
    Vector2 _v2ViewScope = new Vector2(1.0f, 1.0f);

    public void SetActive(bool bActive)
    {
        for (int i = 0; i < ActiveObjList.Count; ++i)
            ActiveObjList[i].SetActive(bActive);
    }

    public virtual bool ManagerObjectActive()
    {
        if (Obj == null)
            return false;
        Vector3 screenPos = Camera.main.WorldToViewportPoint(Obj.transform.position);
        if (screenPos.x >= -_v2ViewScope.x && screenPos.x <= (1 + _v2ViewScope.x) && screenPos.y >= -_v2ViewScope.y && screenPos.y <= (1 + _v2ViewScope.y))
            return true;
        return false;
    }

    void Update()
    {
        if (Obj != null)
            SetActive(ManagerObjectActive());
    }
    
    void OnDestroy()
    {
        Obj = null;
        ActiveObjList.Clear();
    }
}
