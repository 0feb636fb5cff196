namespace Zensator
{
    /// <summary>
    /// Plain (non-MonoBehaviour) singleton, made on first use.
    /// </summary>
    public class JSingleton<T> where T : class, new()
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
}
