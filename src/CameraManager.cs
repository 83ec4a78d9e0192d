/*
 * Sizes the orthographic scene and UI cameras against a 1136x640 reference. It stores the result
 * in CameraConfig under a "WxH" name, and every 20 frames it checks whether the screen size has
 * changed.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    /// <summary>
    /// 场景摄像机
    /// </summary>
    public Camera SceneCamera;

    /// <summary>
    /// UI摄像机 
    /// </summary>
    public Camera UICamera;

    private Cameras camera;
    private int LastW_;
    private int LastH_;

    #region separate
    void Awake()
    {
        int width = 1136;		//原始分辨率宽
        int height = 640;		//原始分辨率高

        int w = Screen.width;				//屏幕宽
        int h = Screen.height;				//屏幕高

        // Awake stores the longer side as width and the shorter as height, while ScaleCamera
        // stores the raw values. On a portrait screen this mismatch makes the first 20-frame check
        // call ScaleCamera.
        LastW_ = Screen.width > Screen.height ? Screen.width : Screen.height;
        LastH_ = Screen.height < Screen.width ? Screen.height : Screen.width;

        float uiSize = 320;         //UI
        float sceneSize = 465;      //3D

        // Both ratios are rounded to two decimals. Only screens wider than the reference shrink
        // both sizes. For example, 2340x1080 gives 2.17, a factor of about 0.82, so the UI size is
        // about 262 and the scene size about 380. Narrower screens keep 320 and 465.
        float baseRatio = (float)System.Math.Round(width * 1f / height, 2);
        float currentRatio = (float)System.Math.Round(w * 1f / h, 2);

        print("默认分辨率：" + width + "X" + height + "(" + baseRatio + ")");
        print("当前分辨率：" + w + "X" + h + "(" + currentRatio + ")");

        if (currentRatio > baseRatio)
        {
            uiSize = uiSize * (baseRatio / currentRatio);
            sceneSize = sceneSize * (baseRatio / currentRatio);
        }

        SceneCamera.orthographicSize = sceneSize;
        this.UICamera.orthographicSize = uiSize;

        camera = new Cameras();
        camera.resolutionName_ = w + "X" + h;
        camera.sceneCameraSize_ = sceneSize;
        camera.uiCameraSize_ = uiSize;
        camera.QSize = 0.47f;

        // If this resolution name already exists, the config keeps its first sizes, even though
        // the cameras still get the new ones.
        ISingleton<CameraConfig>.Instance().AddCamreas(w + "X" + h, camera);

    }

    void ScaleCamera()
    {
        int width = 1136;		//原始分辨率宽
        int height = 640;		//原始分辨率高

        int w = Screen.width;				//屏幕宽
        int h = Screen.height;				//屏幕高

        LastW_ = Screen.width;
        LastH_ = Screen.height;

        float uiSize = 320;         //UI
        float sceneSize = 465;      //3D

        float baseRatio = (float)System.Math.Round(width * 1f / height, 2);
        float currentRatio = (float)System.Math.Round(w * 1f / h, 2);

        print("默认分辨率：" + width + "X" + height + "(" + baseRatio + ")");
        print("当前分辨率：" + w + "X" + h + "(" + currentRatio + ")");

        if (currentRatio > baseRatio)
        {
            uiSize = uiSize * (baseRatio / currentRatio);
            sceneSize = sceneSize * (baseRatio / currentRatio);
        }

        SceneCamera.orthographicSize = sceneSize;
        this.UICamera.orthographicSize = uiSize;

        camera = new Cameras();
        camera.resolutionName_ = w + "X" + h;
        camera.sceneCameraSize_ = sceneSize;
        camera.uiCameraSize_ = uiSize;
        camera.QSize = 0.47f;

        ISingleton<CameraConfig>.Instance().AddCamreas(w + "X" + h, camera);
    }

    public void Update()
    {
        // The screen size is compared only on every 20th frame, so a resize can take up to 20
        // frames to apply.
        if (Time.frameCount % 20 == 0)
        {
            if (LastH_ != Screen.height || LastW_ != Screen.width)
            {
                ScaleCamera();
            }
        }
    }
    #endregion
}
