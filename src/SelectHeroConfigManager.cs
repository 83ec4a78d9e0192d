/*
 * Hero-select config table keyed by hero id. LoadResource asks DownLoadResources for
 * Data/SelectHeroConfig and passes LoadResourceConfig as the callback. The callback parses the CSV
 * text into the table. Lookups return null until that callback has succeeded.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SelectHeroConfig
{
    public int nHeroID;

    public string strHeroIcon = string.Empty;

    public string strHeroName = string.Empty;
}

/// <summary>
/// 英雄配置表，按英雄ID取. 每行 id,icon,name.
/// </summary>
public class SelectHeroConfigMgr : ISingleton<SelectHeroConfigMgr>
{
    // Key: 英雄ID; Value: SelectHeroConfig
    private Dictionary<int, SelectHeroConfig> _table = new Dictionary<int, SelectHeroConfig>();

    public string _strAssetPath = "SelectHeroConfig";

    /// <summary>
    /// 加载配置
    /// </summary>
    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }

    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.Success)
        {
            // On a failed or empty load the previous table is kept untouched.
            return;
        }

        // The table is cleared only after a successful load, so a reload replaces the data instead
        // of merging with it.
        _table.Clear();

        TextAsset textAsset = (TextAsset)asset;
        StreamReader reader = new StreamReader(new MemoryStream(textAsset.bytes), System.Text.Encoding.UTF8);
        // 头已读
        reader.ReadLine();
        while (!reader.EndOfStream)
        {
            string line = reader.ReadLine();
            if (line.Length == 0)
            {
                continue;
            }
            // Example: the line "3,icon_3,Knight" gives nHeroID 3, strHeroIcon icon_3 and
            // strHeroName Knight. A repeated id keeps the last line.
            string[] arrString = line.Split(',');
            SelectHeroConfig cfg = new SelectHeroConfig();
            cfg.nHeroID = int.Parse(arrString[0]);
            cfg.strHeroIcon = arrString[1];
            cfg.strHeroName = arrString[2];
            _table[cfg.nHeroID] = cfg;
        }
    }

    public SelectHeroConfig GetSelectHeroConfigByHeroID(int nHeroID)
    {
        SelectHeroConfig cfg;
        _table.TryGetValue(nHeroID, out cfg);
        // An unknown id leaves cfg at its default, so the method returns null.
        return cfg;
    }

    public List<SelectHeroConfig> GetSelectHeroConfigList()
    {
        // Returns a new list, so callers can change it without touching the table. Its order is
        // the dictionary's enumeration order.
        return new List<SelectHeroConfig>(_table.Values);
    }
}
