// 物体加载完成的回调接口
public interface GameInterface
{
    /// <summary>
    /// HeroObject implements this to make itself the current hero.
    /// </summary>
    void DownloadCompleteHandleEvent();
}
