/*
 * Wraps one game entity: it keeps the entity's starting transform, gets its GameObject, and runs a
 * state machine of named states. InitObj must run first, because UpdateFSM returns false until it
 * has built the machine. InitObj gets the GameObject in one of three ways: it reuses Obj_,
 * instantiates a cached asset, or downloads a prefab asynchronously. Whichever way succeeds,
 * InitObj places the object at initPosition and initScale, then calls
 * Interface_.DownloadCompleteHandleEvent. Reset puts those starting values back only after a
 * subclass has set hasChanged.
 */
using UnityEngine;
using GALNELOR;

public class BaseObject {

    protected GameObject Obj_;
    public int ObjLayer;
    public bool IsDelete = false;

    public Vector3 initPosition;
    public Quaternion initRotation;
    public Vector3 initScale;
    public string ResourceName;
    public GameInterface Interface_;

    protected bool hasChanged = false;

    public GALNELOR.Actor actor;

    private IFSM fsm;
    private Vector2 ViewOffset_ = new Vector2(1f, 1f);

    #region Property
    public string CurrentFSMState
    {
        get
        {
            // Before InitObj has built the machine, this reports FSMStateSet.Invalid instead of
            // throwing.
            return fsm != null ? fsm.CurrentState : FSMStateSet.Invalid;
        }
    }

    public IFSMContext CurrentContext
    {
        get
        {
            return fsm != null ? fsm.Context : null;
        }
    }

    public GameObject Obj
    {
        get
        {
            return Obj_; 
        }
        set
        {
            Obj_ = value;
        }
    }
    #endregion

    public virtual void InitObj()
    {
        // Each call builds a new machine and registers twenty states, so calling InitObj again
        // drops the old machine's state and context.
        fsm = new FSM<BaseObject>(this);

        fsm.Set(FSMStateSet.Born, new FSMBorn(fsm));
        fsm.Set(FSMStateSet.Idle, new FSMIdle(fsm));
        fsm.Set(FSMStateSet.AirIdle, new FSMAirIdle(fsm));
        fsm.Set(FSMStateSet.Move, new FSMMove(fsm));
        fsm.Set(FSMStateSet.Jump, new FSMJump(fsm));
        fsm.Set(FSMStateSet.Launching, new FSMLaunching(fsm));
        fsm.Set(FSMStateSet.MoveLaunch, new FSMMoveLaunch(fsm));
        fsm.Set(FSMStateSet.AirLaunch, new FSMAirLaunch(fsm));
        fsm.Set(FSMStateSet.Responsing, new FSMResponse(fsm));
        fsm.Set(FSMStateSet.Dead, new FSMDead(fsm));
        fsm.Set(FSMStateSet.Continue, new FSMContinue(fsm));
        fsm.Set(FSMStateSet.LongIdle, new FSMLongIdle(fsm));
        fsm.Set(FSMStateSet.Mutex, new FSMMutex(fsm));
        fsm.Set(FSMStateSet.Once, new FSMOnce(fsm));
        fsm.Set(FSMStateSet.Provoke, new FSMProvoke(fsm));
        fsm.Set(FSMStateSet.Defence, new FSMDefence(fsm));
        fsm.Set(FSMStateSet.Push, new FSMPush(fsm));
        fsm.Set(FSMStateSet.Dash, new FSMDash(fsm));
        fsm.Set(FSMStateSet.Flying, new FSMFlying(fsm));
        fsm.Set(FSMStateSet.Swing, new FSMSwing(fsm));

        // The machine starts in Idle with PreState also Idle, even though a Born state is
        // registered.
        fsm.PreState = FSMStateSet.Idle;
        fsm.CurrentState = FSMStateSet.Idle;

        // The first two branches leave ObjLayer unchanged and do not apply initRotation, which
        // only Reset writes.
        if (Obj_ != null)
        {
            Obj_.transform.position = initPosition;
            Obj_.transform.localScale = initScale;
            if (Interface_ != null)
            {
                Interface_.DownloadCompleteHandleEvent();
            }
        }
        else if (ISingleton<GameResourceManager>.Instance().GetAssetBundleObj(ResourceName) != null)
        {
            Obj_ = GameObject.Instantiate(ISingleton<GameResourceManager>.Instance().GetAssetBundleObj(ResourceName)) as GameObject;
            Obj_.transform.position = initPosition;
            Obj_.transform.localScale = initScale;

            if (Interface_ != null)
            {
                Interface_.DownloadCompleteHandleEvent();
            }
        }
        else
        {
            // Only names of the form "X_rest" with exactly one underscore get a folder, for
            // example "E_01" goes to "Prefabs/AI/Enemy/". Names with any other prefix or
            // underscore count are requested with an empty path.
            string[] names = ResourceName.Split('_');
            string path = string.Empty;

            if (names.Length == 2)
            {
                if (names[0].Equals("E"))
                {
                    path = "Prefabs/AI/Enemy/";
                }
                else if (names[0].Equals("G"))
                {
                    path = "Prefabs/AI/Goods/";
                }
                else if(names[0].Equals("N"))
                {
                    path = "Prefabs/AI/Nature/";
                }
                else if(names[0].Equals("H"))
                {
                    path = "Prefabs/Hero/";
                }
            }

            // The callback runs later, so Obj_ stays null until it succeeds. If the download
            // fails, nothing is instantiated and Interface_ is never notified. On success the
            // asset is cached under the loaded object's name, so a later InitObj can take the
            // cached branch when that name matches ResourceName.
            DownLoadResources.Instance().ResourcesDownload(path, ResourceName, delegate (UnityEngine.Object obj, DownLoadResult result)
            {
                if (obj != null && result == DownLoadResult.Success)
                {
                    Obj_ = UnityEngine.Object.Instantiate(obj) as GameObject;
                    Obj_.transform.position = initPosition;
                    Obj_.transform.localScale = initScale;

                    ISingleton<GameResourceManager>.Instance().AddAssetBundle(obj.name, obj);
                    ObjLayer = Obj_.layer;

                    if (Interface_ != null)
                    {
                        Interface_.DownloadCompleteHandleEvent();
                    }
                }
            });
        }
    }

    private void OnDownLoadComplete(AssetResult obj, DownLoadResult result)
    {
        if (obj.AssetBundleObj != null && result == DownLoadResult.Success)
        {
            // The asset is loaded out of the bundle by name. Unload(false) then frees the bundle
            // itself but keeps the loaded asset, so the cached reference and the new instance stay
            // valid.
            UnityEngine.Object asset = obj.AssetBundleObj.LoadAsset(obj.strName, typeof(GameObject));
            Obj_ = UnityEngine.Object.Instantiate(asset) as GameObject;
            Obj_.transform.position = initPosition;
            Obj_.transform.localScale = initScale;

            ISingleton<GameResourceManager>.Instance().AddAssetBundle(obj.strName, asset);
            obj.AssetBundleObj.Unload(false);
            ObjLayer = Obj_.layer;

            if (Interface_ != null)
            {
                Interface_.DownloadCompleteHandleEvent();
            }
        }
    }

    /// <summary>
    /// 帧刷新
    /// </summary>
    public virtual void Update()
    {

    }

    /// <summary>
    /// 释放操作
    /// </summary>
    public virtual void Destroy()
    { }

    /// <summary>
    /// 目标背景管理
    /// </summary>
    public virtual bool ManagerObjectActive()
    {
        // Viewport coordinates run from 0 to 1 across the screen. A margin of 1 accepts x and y
        // from -1 to 2, a full screen beyond each edge. For example, x = 1.5 is inside and x = 2.1
        // is outside. Obj and Camera.main must both be non-null.
        Vector3 point = Camera.main.WorldToViewportPoint(Obj.transform.position);
        if (point.x >= -ViewOffset_.x && point.x <= 1f + ViewOffset_.x && point.y >= -ViewOffset_.y && point.y <= 1f + ViewOffset_.y)
        {
            return true;
        }
        return false;
    }

    public virtual void Reset()
    {
        // Only this method clears hasChanged. Subclasses must set it after moving the object, or
        // Reset does nothing.
        if (hasChanged)
        {
            hasChanged = false;
            Obj_.transform.position = initPosition;
            Obj_.transform.rotation = initRotation;
            Obj_.transform.localScale = initScale;
            SetChildProp();
        }
    }

    /// <summary>
    /// 激活物体
    /// </summary>
    public virtual void SetChildProp()
    {
        Obj.SetActive(true);
    }

    public bool UpdateFSM(string destState, IFSMContext context = null)
    {
        if (fsm == null)
        {
            return false;
        }

        // Asking for the current state only runs Process again, without Verify. A different state
        // is entered only if Verify passes and one more condition holds: there is no new context,
        // the new context interrupts, or the current context has ended.
        if (CurrentFSMState.Equals(destState))
        {
            fsm.Process(context);
            return true;
        }
        else if (fsm.Verify(destState, context) && (context == null || context.Interrupt() || fsm.End(CurrentContext)))
        {
            // CurrentContext is read before Enter, so Exit receives the outgoing state's context,
            // not the incoming one.
            fsm.Exit(CurrentContext);
            fsm.Enter(destState, context);
            fsm.Process(context);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 动画事件
    /// </summary>
    /// <param name="eventName">事件名称</param>
    /// <param name="context">参数</param>
    public virtual void OnEventPost(string eventName, string[] context)
    {
    }

    public virtual void OnEventPostEnd(string eventName, string[] context)
    {
    }
}
