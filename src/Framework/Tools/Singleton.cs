namespace Framework.Tools
{
    /// <summary>
    /// One lazily created object per T, whether reached as Singleton&lt;T&gt;.Instance or T.Instance.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}
