namespace Single
{
/// <summary>
/// MonoBehaviour 가 아닌 싱글톤: 처음 instance 를 부를 때 만들고 Initialize
/// </summary>
public class Singleton<T> where T : Singleton<T>, new()
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
                _instance.Initialize();
            }
            return _instance;
        }
    }

    public virtual void Initialize()
    {
        MLog.Log(LOG_LEVEL.LEVEL3, string.Format("[{0}] Initialize", typeof(T)));
    }

    public virtual void Release()
    {
        MLog.Log(LOG_LEVEL.LEVEL3, string.Format("[{0}] Release", typeof(T)));
    }
}
}
