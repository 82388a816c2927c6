/// <summary>
/// 单例基类（非MonoBehaviour）
/// </summary>
public class SingletonBase<T> where T : new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // Created on first access with the parameterless constructor; the same instance is
            // returned after that.
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
