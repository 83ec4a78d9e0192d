/*
 * Shifts this transform each physics step by the target's x/y movement since the previous step,
 * scaled per axis and applied in the opposite direction. The target can be a chosen object, the
 * hero's player or the main camera. The shift stops while CameraControl.FollowsPlayer is false.
 */
using UnityEngine;

public class FollowTargetMove : MonoBehaviour
{

    public enum TargetType
    {
        Defult = 0,
        MainPlayer,
        MainCamera,
    }

    [Header("Target")]
    public TargetType MyType = TargetType.Defult;
    public GameObject TargetObj = null;
    protected Vector3 _targetLastPos;
    protected Vector3 _targetNextPos;
    protected Transform _mainCameraTf;

    [Header("Range"), Range(-1f, 1f)]
    [Space(5)]
    public float XMoveRatio = 1.0f;
    [Range(-1f, 1f)]
    public float YMoveRatio = 1.0f;

    private void Start()
    {
        // Start throws if no object named "Main Camera" exists.
        _mainCameraTf = GameObject.Find("Main Camera").transform;
        if (TargetType.Defult == MyType)
        {
            if (null != TargetObj)
            {
                // If a Defult-mode target is assigned only after Start, _targetLastPos stays zero,
                // and the first step jumps by the target's whole position.
                _targetLastPos = new Vector3(TargetObj.transform.position.x, TargetObj.transform.position.y, transform.position.z);
            }
        }
        else if (TargetType.MainPlayer == MyType)
        {
            _targetLastPos = new Vector3(ISingleton<GameDataManager>.Instance().Hero.Player.transform.position.x, ISingleton<GameDataManager>.Instance().Hero.Player.transform.position.y, transform.position.z);
        }
        else if (TargetType.MainCamera == MyType)
        {
            _targetLastPos = new Vector3(_mainCameraTf.position.x, _mainCameraTf.position.y, transform.position.z);
        }
    }

    private void FixedUpdate()
    {
        if(!ISingleton<GameDataManager>.Instance().CameraControl.FollowsPlayer)
        {
            // _targetLastPos is not updated while paused, so on resuming, all movement made during
            // the pause is applied in one step.
            return;
        }

        // In MainCamera mode the target is rebound to the camera each time it differs, and the
        // tracking point is reset so the rebind causes no jump.
        if (TargetType.MainCamera == MyType && TargetObj != _mainCameraTf.gameObject)
        {
            TargetObj = _mainCameraTf.gameObject;
            _targetLastPos = new Vector3(_mainCameraTf.position.x, _mainCameraTf.position.y, transform.position.z);
        }

        if (null == TargetObj && TargetType.MainPlayer != MyType)
        {
            return;
        }

        if (TargetType.MainPlayer == MyType)
        {
            _targetNextPos = ISingleton<GameDataManager>.Instance().Hero.Player.transform.position;
        }
        else
        {
            _targetNextPos = TargetObj.transform.position;
        }

        // The offset is last minus next, so positive ratios move against the target. For example,
        // the target goes from x = 10 to x = 12 with XMoveRatio 0.5, and this object moves by (10
        // - 12) * 0.5 = -1.
        transform.position += new Vector3((_targetLastPos.x - _targetNextPos.x) * XMoveRatio, (_targetLastPos.y - _targetNextPos.y) * YMoveRatio, 0f);

        _targetLastPos = _targetNextPos;
    }
}
