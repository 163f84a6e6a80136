namespace miretor
{
    /// <summary>
    /// The one instance of T, made on first use.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T s_instance;

        public static T instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new T();
                }

                return s_instance;
            }
        }
    }
}
