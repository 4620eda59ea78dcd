namespace Valrinor.Base
{
    /// <summary>
    /// The instance is created on first access to Instance.
    /// </summary>
    public class NZSingleton<T> where T : class, new()
    {
        protected NZSingleton()
        {
        }

        public static T Instance
        {
            get { return Nested.instance; }
        }

        private class Nested
        {
            // explicit static constructor: not beforefieldinit, so creation waits for first use
            static Nested()
            {
            }

            internal static readonly T instance = new T();
        }
    }
}
