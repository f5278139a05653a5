/*
 * Lazily creates one TService per closed generic type and exposes it as TServiceInterface. It uses
 * double-checked locking: reads after creation skip the lock, and concurrent first reads build
 * only one instance.
 */
using System;
using System.Web;

namespace Calleren.ClearancePlatform.Framework
{
    /// <summary>
    /// 服务基类
    /// </summary>
    public class ServiceBase<TServiceInterface, TService> where TService : TServiceInterface
    {
        private static TServiceInterface _instance;

        private static readonly object _lock = new object();

        public static TServiceInterface Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        // Non-public constructors are included so a service can hide its
                        // constructor. If there is no parameterless constructor, constructor is
                        // null and the Invoke call throws NullReferenceException.
                        var constructor = typeof(TService).GetConstructor(
                          System.Reflection.BindingFlags.NonPublic |
                          System.Reflection.BindingFlags.Public |
                          System.Reflection.BindingFlags.Instance,
                          null, new Type[] { }, null);
                        _instance = (TService)constructor.Invoke(null);
                    }

                    return _instance;
                }
            }
        }
    }
}
