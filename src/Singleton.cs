/// <summary>
/// Holds one instance of T, created on first use and kept for the whole run, across scene loads.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = new T();
            return instance;
        }
    }
}
