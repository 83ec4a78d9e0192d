/*
 * Loads the Data/Localization table once, when the object is constructed. GetString then looks up
 * a key and picks the English column when the system language is English, and the Chinese column
 * otherwise.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum LanguageType
{
    English,
    Chinese,
}

/// <summary>
/// 本地化：Data/Localization 每行 key、中文、英文，用 Tab 分隔.
/// </summary>
public class LocalizationMgr
{
    // Key: 键; Value: [0]中文 [1]英文
    private Dictionary<string, string[]> _dicString = new Dictionary<string, string[]>();

    public LocalizationMgr()
    {
        TextAsset textAsset = (TextAsset)Resources.Load("Data/Localization");
        StreamReader reader = new StreamReader(new MemoryStream(textAsset.bytes), System.Text.Encoding.UTF8);
        // 头已读
        reader.ReadLine();
        while (!reader.EndOfStream)
        {
            string[] arrString = reader.ReadLine().Split('\t');
            // Rows with fewer than three tab-separated fields are skipped, and fields past the
            // third are ignored. A repeated key keeps the last row.
            if (arrString.Length < 3)
            {
                continue;
            }
            _dicString[arrString[0]] = new string[] { arrString[1], arrString[2] };
        }
    }

    public LanguageType GetLanguageType()
    {
        // Every system language other than English falls back to the Chinese text.
        return Application.systemLanguage == SystemLanguage.English ? LanguageType.English : LanguageType.Chinese;
    }

    // 没有的键返回键本身
    public string GetString(string strKey, params object[] args)
    {
        string[] arrValue;
        if (!_dicString.TryGetValue(strKey, out arrValue))
        {
            return strKey;
        }

        // Example: the English value "Score {0}" with args 5 gives "Score 5".
        string strValue = arrValue[GetLanguageType() == LanguageType.English ? 1 : 0];
        // 不带参数时原样返回，由调用者自己 string.Format
        return args.Length > 0 ? string.Format(strValue, args) : strValue;
    }
}
