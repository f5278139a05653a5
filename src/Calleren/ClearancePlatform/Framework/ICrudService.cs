using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Common.Logging;
using Calleren.ClearancePlatform.Framework.Paging;

namespace Calleren.ClearancePlatform.Framework
{
	/// <summary>
	/// CRUD服务接口
	/// </summary>
	/// <typeparam name="TModel">实体类型</typeparam>
	/// <typeparam name="TQueryCond">查询条件模型类型</typeparam>
	public interface ICrudService<TModel, TQueryCond>
		where TModel : EntityBase, IEntity, new()
		where TQueryCond : class, new()
	{
		/// <summary>
		/// 实体的类型名称
		/// </summary>
		string ModelName { get; }

		/// <summary>
		/// 泛型版添加方法
		/// </summary>
		/// <param name="dto">实体对象</param>
		/// <returns>添加后的数据</returns>
		TModel Add(TModel dto);

		/// <summary>
		/// 泛型版添加方法
		/// </summary>
		/// <typeparam name="TDto">数据传输对象模型类型</typeparam>
		/// <param name="dto">数据传输对象模型</param>
		/// <returns>数据传输对象模型，添加后的数据模型</returns>
		TDto Add<TDto>(TDto dto);

		/// <summary>
		/// 泛型版按Id查询方法
		/// </summary>
		/// <param name="id">编号</param>
		/// <returns>TModel</returns>
		TModel GetById(int id);

		/// <summary>
		/// 泛型版按Id查询方法
		/// </summary>
		/// <typeparam name="TDto">数据传输对象模型类型</typeparam>
		/// <param name="id">编号</param>
		/// <returns>TDto</returns>
		TDto GetById<TDto>(int id);

		/// <summary>
		/// 泛型版修改方法
		/// </summary>
		/// <param name="dto">实体对象</param>
		void Modify(TModel dto);

		/// <summary>
		/// 泛型版修改方法
		/// </summary>
		/// <typeparam name="TDto">数据传输对象模型类型</typeparam>
		/// <param name="id">编号</param>
		/// <param name="dto">数据模型对象</param>
		void Modify<TDto>(int id, TDto dto) where TDto : class;

		/// <summary>
		/// 统计记录数
		/// </summary>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <returns>记录数</returns>
		int Count(TQueryCond cond);

		/// <summary>
		/// 按框架默认的排序方向，获取前Count条数据，按Id字段排序
		/// </summary>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <param name="count">Count条</param>
		/// <returns>List&lt;TModel&gt;</returns>
		List<TModel> Top(TQueryCond cond, int count);

		/// <summary>
		/// 按给定排序属性及方向，获取前Count条数据
		/// </summary>
		/// <typeparam name="TKey">排序属性类型</typeparam>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <param name="count">Count条</param>
		/// <param name="orderBy">排序属性</param>
		/// <param name="asc">升序/降序</param>
		/// <returns>List&lt;TModel&gt;</returns>
		List<TModel> Top<TKey>(TQueryCond cond, int count, Expression<Func<TModel, TKey>> orderBy, bool asc = false);

		/// <summary>
		/// 多属性排序
		/// </summary>
		/// <typeparam name="TKey">排序属性类型</typeparam>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <param name="count">Count条</param>
		/// <param name="orderBys">多个[排序属性，升序|降序]</param>
		/// <returns>List&lt;TModel&gt;</returns>
		List<TModel> Top<TKey>(TQueryCond cond, int count, IList<OrderByInfo<TModel, TKey>> orderBys);

		/// <summary>
		/// 按给定排序属性及方向，获取前Count条数据
		/// </summary>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <param name="count">Count条</param>
		/// <param name="orderBy">排序属性</param>
		/// <param name="asc">升序/降序</param>
		/// <returns>List&lt;TModel&gt;</returns>
		List<TModel> Top(TQueryCond cond, int count, string orderBy, bool asc = false);

		/// <summary>
		/// 泛型版：按框架默认的排序方向，获取前Count条数据，按Id字段排序
		/// </summary>
		/// <typeparam name="TDto">数据传输对象模型类型</typeparam>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <param name="count">Count条</param>
		/// <returns>List&lt;TDto&gt;</returns>
		List<TDto> Top<TDto>(TQueryCond cond, int count);

		/// <summary>
		/// 泛型版：按给定排序属性及方向，获取前Count条数据
		/// </summary>
		/// <typeparam name="TDto">数据传输对象模型类型</typeparam>
		/// <typeparam name="TKey">排序属性类型</typeparam>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <param name="count">Count条</param>
		/// <param name="orderBy">排序属性</param>
		/// <param name="asc">升序/降序</param>
		/// <returns>List&lt;TDto&gt;</returns>
		List<TDto> Top<TDto, TKey>(TQueryCond cond, int count, Expression<Func<TModel, TKey>> orderBy, bool asc = false);

		/// <summary>
		/// 泛型版：多属性排序
		/// </summary>
		/// <typeparam name="TDto">数据传输对象模型类型</typeparam>
		/// <typeparam name="TKey">排序属性类型</typeparam>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <param name="count">Count条</param>
		/// <param name="orderBys">多个[排序属性，升序|降序]</param>
		/// <returns>List&lt;TDto&gt;</returns>
		List<TDto> Top<TDto, TKey>(TQueryCond cond, int count, IList<OrderByInfo<TModel, TKey>> orderBys);

		/// <summary>
		/// 泛型版：按给定排序属性及方向，获取前Count条数据
		/// </summary>
		/// <typeparam name="TDto">数据传输对象模型类型</typeparam>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <param name="count">Count条</param>
		/// <param name="orderBy">排序属性</param>
		/// <param name="asc">升序/降序</param>
		/// <returns>List&lt;TDto&gt;</returns>
		List<TDto> Top<TDto>(TQueryCond cond, int count, string orderBy, bool asc = false);

		/// <summary>
		/// 查询所有数据
		/// </summary>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <returns>List&lt;TModel&gt;</returns>
		List<TModel> GetAll(TQueryCond cond = null);

		/// <summary>
		/// 查询所有数据
		/// </summary>
		/// <typeparam name="TKey">排序属性类型</typeparam>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <param name="orderBy">排序属性</param>
		/// <param name="asc">升序/降序</param>
		/// <returns>List&lt;TModel&gt;</returns>
		List<TModel> GetAll<TKey>(TQueryCond cond, Expression<Func<TModel, TKey>> orderBy, bool asc = false);

		/// <summary>
		/// 查询所有数据
		/// </summary>
		/// <typeparam name="TKey">排序属性类型</typeparam>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <param name="orderBys">多个[排序属性，升序|降序]</param>
		/// <returns>List&lt;TModel&gt;</returns>
		List<TModel> GetAll<TKey>(TQueryCond cond, IList<OrderByInfo<TModel, TKey>> orderBys);

		/// <summary>
		/// 查询所有数据
		/// </summary>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <param name="orderBy">排序属性</param>
		/// <param name="asc">升序/降序</param>
		/// <returns>List&lt;TModel&gt;</returns>
		List<TModel> GetAll(TQueryCond cond, string orderBy, bool asc = false);

		/// <summary>
		/// 泛型版查询所有数据
		/// </summary>
		/// <typeparam name="TDto">数据传输对象模型类型</typeparam>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <returns>List&lt;TDto&gt;</returns>
		List<TDto> GetAll<TDto>(TQueryCond cond = null);

		/// <summary>
		/// 泛型版查询所有数据
		/// </summary>
		/// <typeparam name="TDto">数据传输对象模型类型</typeparam>
		/// <typeparam name="TKey">排序属性类型</typeparam>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <param name="orderBy">排序属性</param>
		/// <param name="asc">升序/降序</param>
		/// <returns>List&lt;TDto&gt;</returns>
		List<TDto> GetAll<TDto, TKey>(TQueryCond cond, Expression<Func<TModel, TKey>> orderBy, bool asc = false);

		/// <summary>
		/// 泛型版查询所有数据
		/// </summary>
		/// <typeparam name="TDto">数据传输对象模型类型</typeparam>
		/// <typeparam name="TKey">排序属性类型</typeparam>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <param name="orderBys">多个[排序属性，升序|降序]</param>
		/// <returns>List&lt;TDto&gt;</returns>
		List<TDto> GetAll<TDto, TKey>(TQueryCond cond, IList<OrderByInfo<TModel, TKey>> orderBys);

		/// <summary>
		/// 泛型版查询所有数据
		/// </summary>
		/// <typeparam name="TDto">数据传输对象模型类型</typeparam>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <param name="orderBy">排序属性</param>
		/// <param name="asc">升序/降序</param>
		/// <returns>List&lt;TDto&gt;</returns>
		List<TDto> GetAll<TDto>(TQueryCond cond, string orderBy, bool asc = false);

		/// <summary>
		/// 按cond查询第1条记录，如果不存在返回null
		/// </summary>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <returns>符合条件的记录，不存在时返回null</returns>
		TModel First(TQueryCond cond);

		/// <summary>
		/// 泛型版本，按cond查询第1条记录，如果不存在返回null
		/// </summary>
		/// <typeparam name="TDto">数据传输对象模型类型</typeparam>
		/// <param name="cond">查询条件数据模型对象</param>
		/// <returns>符合条件的记录，不存在时返回null</returns>
		TDto First<TDto>(TQueryCond cond);

		/// <summary>
		/// <para>分页查询</para>
		/// </summary>
		/// <param name="pagedQueryDto">分页模板，<see cref="PagedParam{TQueryCond}.CondData"/>为查询条件数据模型对象</param>
		/// <returns>TModel</returns>
		LightPagedList<TModel> Query(PagedParam<TQueryCond> pagedQueryDto);

		/// <summary>
		/// <para>分页查询</para>
		/// </summary>
		/// <param name="pagedQueryDto">分页模板，<see cref="PagedParam{TQueryCond}.CondData"/>为查询条件数据模型对象</param>
		/// <param name="orderBy">排序属性</param>
		/// <param name="asc">升序/降序</param>
		/// <returns>TModel</returns>
		LightPagedList<TModel> Query(PagedParam<TQueryCond> pagedQueryDto, string orderBy, bool asc = false);

		/// <summary>
		/// <para>分页查询</para>
		/// </summary>
		/// <param name="pagedQueryDto">分页模板，<see cref="PagedParam{TQueryCond}.CondData"/>为查询条件数据模型对象</param>
		/// <param name="orderBys">多个[排序属性，升序|降序]</param>
		/// <returns>TModel</returns>
		LightPagedList<TModel> Query(PagedParam<TQueryCond> pagedQueryDto, IList<OrderByInfo> orderBys);

		/// <summary>
		/// <para>分页查询</para>
		/// </summary>
		/// <typeparam name="TKey">排序属性类型</typeparam>
		/// <param name="pagedQueryDto">分页模板，<see cref="PagedParam{TQueryCond}.CondData"/>为查询条件数据模型对象</param>
		/// <param name="orderBy">排序属性</param>
		/// <param name="asc">升序/降序</param>
		/// <returns>TModel</returns>
		LightPagedList<TModel> Query<TKey>(PagedParam<TQueryCond> pagedQueryDto, Expression<Func<TModel, TKey>> orderBy, bool asc = false);

		/// <summary>
		/// <para>分页查询</para>
		/// </summary>
		/// <typeparam name="TKey">排序属性类型</typeparam>
		/// <param name="pagedQueryDto">分页模板，<see cref="PagedParam{TQueryCond}.CondData"/>为查询条件数据模型对象</param>
		/// <param name="orderBys">多个[排序属性，升序|降序]</param>
		/// <returns>TModel</returns>
		LightPagedList<TModel> Query<TKey>(PagedParam<TQueryCond> pagedQueryDto, IList<OrderByInfo<TModel, TKey>> orderBys);

		/// <summary>
		/// <para>泛型版，分页查询</para>
		/// </summary>
		/// <typeparam name="TDto">数据传输模型类型</typeparam>
		/// <param name="pagedQueryDto">分页模板，<see cref="PagedParam{TQueryCond}.CondData"/>为查询条件数据模型对象</param>
		/// <returns>TDto</returns>
		LightPagedList<TDto> Query<TDto>(PagedParam<TQueryCond> pagedQueryDto);

		/// <summary>
		/// <para>泛型版，分页查询</para>
		/// </summary>
		/// <typeparam name="TDto">数据传输模型类型</typeparam>
		/// <param name="pagedQueryDto">分页模板，<see cref="PagedParam{TQueryCond}.CondData"/>为查询条件数据模型对象</param>
		/// <param name="orderBy">排序属性</param>
		/// <param name="asc">升序/降序</param>
		/// <returns>TDto</returns>
		LightPagedList<TDto> Query<TDto>(PagedParam<TQueryCond> pagedQueryDto, string orderBy, bool asc = false);

		/// <summary>
		/// <para>泛型版，分页查询</para>
		/// </summary>
		/// <typeparam name="TDto">数据传输模型类型</typeparam>
		/// <param name="pagedQueryDto">分页模板，<see cref="PagedParam{TQueryCond}.CondData"/>为查询条件数据模型对象</param>
		/// <param name="orderBys">多个[排序属性，升序|降序]</param>
		/// <returns>TDto</returns>
		LightPagedList<TDto> Query<TDto>(PagedParam<TQueryCond> pagedQueryDto, IList<OrderByInfo> orderBys);

		/// <summary>
		/// <para>泛型版，分页查询</para>
		/// </summary>
		/// <typeparam name="TDto">数据传输模型类型</typeparam>
		/// <typeparam name="TKey">排序属性类型</typeparam>
		/// <param name="pagedQueryDto">分页模板，<see cref="PagedParam{TQueryCond}.CondData"/>为查询条件数据模型对象</param>
		/// <param name="orderBy">排序属性</param>
		/// <param name="asc">升序/降序</param>
		/// <returns>TDto</returns>
		LightPagedList<TDto> Query<TDto, TKey>(PagedParam<TQueryCond> pagedQueryDto, Expression<Func<TModel, TKey>> orderBy, bool asc = false);

		/// <summary>
		/// <para>泛型版，分页查询</para>
		/// </summary>
		/// <typeparam name="TDto">数据传输模型类型</typeparam>
		/// <typeparam name="TKey">排序属性类型</typeparam>
		/// <param name="pagedQueryDto">分页模板，<see cref="PagedParam{TQueryCond}.CondData"/>为查询条件数据模型对象</param>
		/// <param name="orderBys">多个[排序属性，升序|降序]</param>
		/// <returns>TDto</returns>
		LightPagedList<TDto> Query<TDto, TKey>(PagedParam<TQueryCond> pagedQueryDto, IList<OrderByInfo<TModel, TKey>> orderBys);

		/// <summary>
		/// 删除方法
		/// </summary>
		/// <param name="id">编号</param>
		void Remove(int id);
	}

	/// <summary>
	/// 定义Id属性
	/// </summary>
	public interface IEntity
	{
		/// <summary>
		/// 编号
		/// </summary>
		int Id { set; get; }
	}
}
