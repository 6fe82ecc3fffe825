/// <summary>
/// The one shared T of the game, made on first use.
/// </summary>
public class YYSingleton<T> where T : new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
