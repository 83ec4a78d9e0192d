/*
 * Loads the achievement table from a comma-separated text asset into a dictionary keyed by ID and
 * announces when it is ready. LoadResource asks DownLoadResources for the asset under Data/ and
 * passes LoadResourceConfig as the callback, while LoadConfig parses the same layout out of an
 * AssetBundle. Both parsers clear the shared _table, fill it row by row, and only then broadcast
 * EN_CONFIG_COMPLETE with the manager as argument, so readers of GetAchievementConfig should wait
 * for that event. The constructor settles the asset name before any load.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class AchievementConfig
{
    public int nID;

    public string strTitle = string.Empty;

    public string strContent = string.Empty;

    public int nDiamond;
}

public class AchievementConfigMgr : ISingleton<AchievementConfigMgr>
{

    // Key: ID; Value:AchievementConfig
    private Dictionary<int, AchievementConfig> _table;

    /// <summary>
    /// Asset name given to the loader and looked up inside the bundle; it keeps this default unless
    /// the constructor replaces it for English.
    /// </summary>
    public string _strAssetPath = "AchievementConfig";

    public AchievementConfigMgr()
    {
        _table = new Dictionary<int, AchievementConfig>();

        // Only English swaps the name, using the localized string stored under the key
        // AchievementConfig; every other language keeps the default.
        LanguageType curLanguage = ISingleton<LocalizationMgr>.Instance().GetLanguageType();
        if(curLanguage == LanguageType.English)
        {
            _strAssetPath = ISingleton<LocalizationMgr>.Instance().GetString("AchievementConfig");
        }
    }

    /// <summary>
    /// 加载配置
    /// </summary>
    public void LoadResource()
    {
        // The table is filled only when DownLoadResources invokes the callback; a failed result
        // returns before Clear, so the previous table stays as it was.
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }

    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.Success)
        {
            return;
        }

        // Cleared before parsing, so a reload replaces rather than merges; if a row throws, the
        // table keeps only the rows read so far and no completion event is sent.
        _table.Clear();

        TextAsset textAsset = (TextAsset)asset;
        MemoryStream stream = new MemoryStream(textAsset.bytes);
        StreamReader reader = new StreamReader(stream, System.Text.Encoding.UTF8);
        // The first two lines are header rows and are skipped without parsing.
        reader.ReadLine();
        reader.ReadLine();
        while (!reader.EndOfStream)
        {
            string line = reader.ReadLine();
            if (line == null || line == string.Empty || line.Length == 0)
            {
                //读到空值表示结尾或者空行，跳过
                continue;
            }
            int iIndex = 0;
            // Row layout is ID,title,content,diamonds; for example 3,First Win,Win a match,50
            // gives nID 3 and nDiamond 50. A comma inside a text field shifts the later columns,
            // fewer than four fields throws, and an empty field becomes "0", so an empty title
            // reads "0".
            string[] strFields = line.Split(new char[] { ',' });
            AchievementConfig cfg = new AchievementConfig();
            cfg.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(strFields[iIndex++]));
            cfg.strTitle = UtilityFunction.StringIsNullOrEmpty(strFields[iIndex++]);
            cfg.strContent = UtilityFunction.StringIsNullOrEmpty(strFields[iIndex++]);
            cfg.nDiamond = int.Parse(UtilityFunction.StringIsNullOrEmpty(strFields[iIndex++]));
            // Dictionary.Add throws on a repeated ID, which stops the load at that row.
            _table.Add(cfg.nID, cfg);
        }

        // 配置加载完成
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    /// <summary>
    /// 加载配置回调
    /// </summary>
    private void LoadConfig(AssetBundle asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.Success)
        {
            return;
        }

        _table.Clear();

        TextAsset textAsset = (TextAsset)asset.LoadAsset(_strAssetPath, typeof(TextAsset));
        MemoryStream stream = new MemoryStream(textAsset.bytes);
        StreamReader reader = new StreamReader(stream, System.Text.Encoding.UTF8);
        reader.ReadLine();
        reader.ReadLine();
        while (!reader.EndOfStream)
        {
            string line = reader.ReadLine();
            if (line == null || line == string.Empty || line.Length == 0)
            {
                //读到空值表示结尾或者空行，跳过
                continue;
            }
            int iIndex = 0;
            string[] strFields = line.Split(new char[] { ',' });
            AchievementConfig cfg = new AchievementConfig();
            cfg.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(strFields[iIndex++]));
            cfg.strTitle = UtilityFunction.StringIsNullOrEmpty(strFields[iIndex++]);
            cfg.strContent = UtilityFunction.StringIsNullOrEmpty(strFields[iIndex++]);
            cfg.nDiamond = int.Parse(UtilityFunction.StringIsNullOrEmpty(strFields[iIndex++]));
            _table.Add(cfg.nID, cfg);
        }

        // Unloading with true also frees objects loaded from the bundle; the table already holds
        // the parsed values, so nothing here needs the text asset afterwards.
        asset.Unload(true);

        // 配置加载完成
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    /// <summary>
    /// Returns the live dictionary, so a caller's changes show up for every other reader and the
    /// next load clears it in place.
    /// </summary>
    public Dictionary<int, AchievementConfig> GetAchievementConfig()
    {
        return _table;
    }
}
