/*
 * Singleton table of camera sizes, keyed by a resolution name. It is filled from a tab-separated
 * text asset downloaded from "Data/", and also through AddCamreas. LoadResource only starts the
 * download, so the table is filled later.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class CameraConfig:ISingleton<CameraConfig>
{
    private Dictionary<string, Cameras> CameraTable_; 
    public string strAssetPath_ = "Camera_config";

    /// <summary>
    /// 初始化
    /// </summary>
    public CameraConfig()
    {
        CameraTable_ = new Dictionary<string, Cameras>();
    }

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", strAssetPath_, LoadConfig);
    }

    /// <summary>
    /// 配置情况
    /// </summary>
    /// <param name="asset">资源文件</param>
    /// <param name="reuslt">下载结果</param>
    void LoadConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.Success)
        {
            return;
        }

        Logger.i("CameraTable");

        // Clearing also removes any entries added through AddCamreas before the download finished.
        CameraTable_.Clear();

        TextAsset textAsset = (TextAsset)asset;
        MemoryStream stream = new MemoryStream(textAsset.bytes);
        StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8);

        string line = null;
        int nIndex = 0;

        //头已读	
        sr.ReadLine();
        //读内容
        while (!sr.EndOfStream)
        {
            line = sr.ReadLine();

            if (line == null || line == string.Empty || line.Length == 0)
            {
                continue;
            }

            nIndex = 0;

            Cameras camera = new Cameras();
            string[] splitedStrings = line.Split('\t');
            // Each row needs at least three tab-separated columns: name, scene size, UI size. For
            // example "1136X640\t465\t320". Extra columns are ignored. Fewer columns throw, and so
            // does a repeated name in Add, which stops the remaining rows.
            camera.resolutionName_ = splitedStrings[nIndex++].StringIsNullOrEmpty();
            // The invariant culture makes "465.5" parse the same on any device locale.
            camera.sceneCameraSize_ = float.Parse(splitedStrings[nIndex++].StringIsNullOrEmpty(), System.Globalization.CultureInfo.InvariantCulture);
            camera.uiCameraSize_ = float.Parse(splitedStrings[nIndex++].StringIsNullOrEmpty(), System.Globalization.CultureInfo.InvariantCulture);

            CameraTable_.Add(camera.resolutionName_, camera);
        }
    }

    /// <summary>
    /// 通过屏幕分辨率得到摄像机
    /// </summary>
    /// <param name="name">屏幕分辨率名字</param>
    /// <returns></returns>
    public Cameras GetCamreasByName(string name)
    {
        if (CameraTable_ == null)
        {
            return null;
        }

        if (CameraTable_.ContainsKey(name))
        {
            return CameraTable_[name];
        }

        // Unknown names are logged and give null.
        Logger.e("the camreas " + name + " is error!");

        return null;
    }

    /// <summary>
    /// 添加摄像机
    /// </summary>
    /// <param name="name">摄像机名称</param>
    /// <param name="camera">摄像机</param>
    /// <returns></returns>
    public void AddCamreas(string name, Cameras camera)
    {
        // The first entry for a name wins, and later adds for the same name are ignored.
        if (!CameraTable_.ContainsKey(name))
        {
            CameraTable_.Add(name, camera);
        }
    }
}
