/*
 * Holds one shared instance per type T. Create builds it with Activator, allowing non-public
 * constructors, and replaces any earlier instance. Instance is null until Create runs, and Destroy
 * clears it.
 */
#region

using System;

#endregion

namespace X.Tools
{
    /// <summary>
    /// 实现了一个静态泛型的单例模式
    /// 类的特性：私有的构造函数，可以通过这个特性来控制对象在内存中是否会产生多个实例
    /// </summary>
    public static class XSingleton<T> where T : class
    {
        private static T _instance;

        public static void Create()
        {
            _instance = (T)Activator.CreateInstance(typeof(T), true);
        }

        public static T Instance
        {
            get { return _instance; }
        }

        public static void Destroy()
        {
            _instance = null;
        }
    }
}
