using System;
using System.Collections.Generic;

namespace BRINELIO.Common
{
    /// <summary>
    /// Store and Retrieve are generic per call, so nothing in this contract ties a key to a type.
    /// Callers must ask Retrieve for the type that was stored under that key.
    /// </summary>
    public interface ICacheStorage
    {
        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        bool Exist(string key);
        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="key"></param>
        void Remove(string key);
        /// <summary>
        /// 存储
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="key"></param>
        /// <param name="value"></param>
        void Store<TValue>(string key, TValue value);
        /// <summary>
        /// 存储
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="key"></param>
        /// <param name="value"></param>
        void Store<TValue>(string key, TValue value, DateTime expiration);
        /// <summary>
        /// 存储
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="key"></param>
        /// <param name="value"></param>
        void Store<TValue>(string key, TValue value, TimeSpan expiration);

        /// <summary>
        /// 取得数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        T Retrieve<T>(string key);

        /// <summary>
        /// 取得所有缓存key
        /// </summary>
        /// <returns></returns>
        List<string> GetAllKeys();

        /// <summary>
        /// 处理所有节点
        /// </summary>
        void Flush();
    }
}
