/*
 * Component that shows or hides its Obj each frame, depending on whether Obj lies within the main
 * camera's view plus one screen of margin on each side. It also sets a layer on its own GameObject
 * and on every descendant.
 */
using UnityEngine;

/// <summary>
/// class CBaseObject
/// 可视化物体基类 可以放可视化行为控制
/// </summary>
public class CBaseObject : MonoBehaviour
{
    // 当前对象的根对象
    public GameObject Obj;

    // 当前对象应该放在的层
    int _nLayer;

    private Vector2 _v2ViewScope = new Vector2(1.0f, 1.0f); // 视野区域偏差值
    public int Layer
    {
        set
        {
            // The field starts at 0, so setting layer 0 before any other value changes nothing,
            // even on children that use a different layer.
            if (_nLayer != value)
            {
                _nLayer = value;
                // 设置自身
                gameObject.layer = _nLayer;

                // 子物体全部设置

                Transform[] tfChilds = transform.GetComponentsInChildren<Transform>(true);
                // The true argument includes inactive children, and the result also contains this
                // transform itself.
                foreach (Transform tfChild in tfChilds)
                {
                    tfChild.gameObject.layer = _nLayer;
                }

            }
        }
        get { return _nLayer; }
    }

    /// <summary>
    /// 通过层名称设置层
    /// </summary>
    /// <param name="strLayerName"></param>
    public void SetLayerByName(string strLayerName)
    {
        // An unknown layer name gives -1, and that value is passed straight to the setter.
        int nLayer = LayerMask.NameToLayer(strLayerName);

        Layer = nLayer;
    }

    /// <summary>
    /// 设置对象物体的激活状态
    /// </summary>
    /// <param name="bActive"></param>
    public void SetActive(bool bActive)
    {
        if (Obj != null)
        {
            // SetActive is called only when the state actually changes.
            if (bActive != Obj.activeSelf)
            {
                Obj.SetActive(bActive);
            }
        }
    }

    //控制场景中物体的显示和隐藏
    public virtual bool ManagerObjectActive()
    {
        if (Obj == null)
        {
            return false;
        }
        Vector3 point = Camera.main.WorldToViewportPoint(Obj.transform.position); //world to viewport
        if (point.x >= -_v2ViewScope.x && point.x <= 1 + _v2ViewScope.x
            && point.y >= -_v2ViewScope.y && point.y <= 1 + _v2ViewScope.y)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Update does not run while this component's own GameObject is inactive. If Obj is that
    /// object, hiding it also stops the checks that would show it again.
    /// </summary>
    private void Update()
    {
        if (Obj != null)
        {
            SetActive(ManagerObjectActive());
        }

    }

    // 物体销毁
    private void OnDestroy()
    {
        Obj = null;
    }
}
