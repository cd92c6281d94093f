/// <summary>
/// Plain singleton, made with new T() on first use.
/// </summary>
public class CommonSingleton<T> where T : class, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
