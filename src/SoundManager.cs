/*
 * PlayAudio ignores bLoop and bOnce and adds every name, duplicates included, to playedList.
 */
using System.Collections.Generic;

/// <summary>
/// 音效：声音没有重做，只记下播放过的名字.
/// </summary>
public class SoundManager
{
    public List<string> playedList = new List<string>();

    public void PlayAudio(string strName, bool bLoop, bool bOnce)
    {
        playedList.Add(strName);
    }
}
