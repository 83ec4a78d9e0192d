using UnityEngine;

/// <summary>
/// 分辨率对应的摄像机大小
/// </summary>
public class Cameras
{
    public float sceneCameraSize_;		//场地摄像机大小
    public float uiCameraSize_;			//UI摄像机大小
    public string resolutionName_;		//分辨率的名字
    /// <summary>
    /// The three-argument constructor leaves this at 0.
    /// </summary>
    public float QSize;

    public Cameras()
    {

    }

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="resolutionName">分辨名字</param>
    /// <param name="sceneCameraSize">场地摄像机大小</param>
    /// <param name="uiCameraSize">UI摄像机大小</param>
    public Cameras(string resolutionName, float sceneCameraSize, float uiCameraSize)
    {
        this.resolutionName_ = resolutionName;
        this.sceneCameraSize_ = sceneCameraSize;
        this.uiCameraSize_ = uiCameraSize;
    }
}
