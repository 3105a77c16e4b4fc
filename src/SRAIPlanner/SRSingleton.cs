/*
 * Lazily creates one shared T on the first read of Instance and returns that same object on every
 * later read.
 */
using System;

namespace SRAIPlanner
{
    /// <summary>
    /// 单例模板类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SRSingleton<T> where T : new()
    {
        /// <summary>
        /// Static fields are separate for each closed generic type, so every T gets its own
        /// instance.
        /// </summary>
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = (T)Activator.CreateInstance(typeof(T));
                }

                return _instance;
            }
        }
    }
}
