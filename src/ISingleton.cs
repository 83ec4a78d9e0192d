/// <summary>
/// 单例基类，第一次调用Instance()时创建.
/// </summary>
public class ISingleton<T> where T : class, new()
{
    private static T _instance;

    /// <summary>
    /// Each closed type T gets its own static instance, created with new T() on the first call and
    /// reused after that.
    /// </summary>
    public static T Instance()
    {
        if (_instance == null)
        {
            _instance = new T();
        }
        return _instance;
    }
}
