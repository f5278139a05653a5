/*
 * Builds LINQ expression trees at runtime so a query can be sorted by property names given as
 * strings and filtered by the non-null properties of a condition object. The OrderBy overloads
 * find a property by name regardless of case, wrap it in a one-parameter lambda, and pass it
 * through dynamic dispatch to Queryable's ordering methods. WhereCond reads the condition object's
 * properties and maps each name to a property path on the model through GetPropertyChain. For each
 * property it appends a Where whose predicate comes from BuildExpression, so the filters combine
 * as AND. Nothing runs until the returned query is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Calleren.ClearancePlatform.Framework
{
    public static class QueryableExtentions
    {
        /// <summary>
        /// 对IQueryable进行排序（降序）
        /// </summary>
        /// <param name="queryable">执行查询的target，一般是IQueryable可以进行查询的对象，如DbSet对象</param>
        /// <param name="propertyName">需要排序的属性名</param>
        /// <returns></returns>
        public static IQueryable<T> OrderBy<T>(this IQueryable<T> queryable, string propertyName)
        {
            // Passes false for asc, so this overload sorts descending.
            return OrderBy(queryable, propertyName, false);
        }

        /// <summary>
        /// 对IQueryable进行排序
        /// </summary>
        /// <param name="queryable">执行查询的target，一般是IQueryable可以进行查询的对象，如DbSet对象</param>
        /// <param name="orderBy">需要排序的属性名</param>
        /// <param name="asc">true升序、false降序</param>
        /// <returns></returns>
        public static IQueryable<T> OrderBy<T>(this IQueryable<T> queryable,
                                               string orderBy,
                                               bool asc)
        {
            // The names are compared in lower case, so "createtime" matches CreateTime. If two
            // properties differ only by case, the first one GetProperties returns is used.
            PropertyInfo propertyInfo = typeof(T)
                                        .GetProperties()
                                        .FirstOrDefault(p => p.Name.ToLower() == orderBy.ToLower());
            if (propertyInfo == null)
            {
                throw new MissingMemberException(typeof(T).Name, orderBy);
            }

            var type = typeof(T);
            var parameterExp = Expression.Parameter(type);
            var propertyExp = Expression.Property(parameterExp, propertyInfo);
            // Expression.Lambda without type arguments returns an Expression<Func<T, TKey>> whose
            // TKey is the property type, known only at runtime. Typing it dynamic lets runtime
            // binding pick Queryable.OrderBy<T, TKey>. No compile-time overload accepts a plain
            // LambdaExpression.
            dynamic lambdaExp = Expression.Lambda(propertyExp, parameterExp);

            if (!asc)
            {
                // The dynamic result is converted back to IQueryable<T> on return.
                return Queryable.OrderByDescending(queryable, lambdaExp);
            }
            return Queryable.OrderBy(queryable, lambdaExp);
        }

        /// <summary>
        /// 对IQueryable按多个字段进行排序
        /// </summary>
        /// <param name="queryable">执行查询的target，一般是IQueryable可以进行查询的对象，如DbSet对象</param>
        /// <param name="orderBys">排序的属性名及升降序</param>
        /// <returns></returns>
        public static IQueryable<T> OrderBy<T>(this IQueryable<T> queryable, IList<OrderByInfo> orderBys)
        {
            // The first entry starts the ordering, and each later entry adds a ThenBy, so earlier
            // entries take precedence. For example, [{Name, asc}, {Age, desc}] becomes
            // OrderBy(Name).ThenByDescending(Age). An empty list returns the query unchanged.
            for (int i = 0; i < orderBys.Count; i++)
            {
                var orderByInfo = orderBys[i];
                string orderBy = orderByInfo.Name;
                bool asc = orderByInfo.Asc;

                // A name that matches no property throws MissingMemberException, and the whole
                // call fails.
                PropertyInfo propertyInfo = typeof(T).GetProperties().FirstOrDefault(p => p.Name.ToLower() == orderBy.ToLower());
                if (propertyInfo == null)
                {
                    throw new MissingMemberException(typeof(T).Name, orderBy);
                }

                Type type = typeof(T);
                ParameterExpression parameterExp = Expression.Parameter(type);
                MemberExpression propertyExp = Expression.Property(parameterExp, propertyInfo);
                dynamic lambdaExp = Expression.Lambda(propertyExp, parameterExp);
               
                if (i == 0)
                {
                    queryable = asc ? Queryable.OrderBy(queryable, lambdaExp) : Queryable.OrderByDescending(queryable, lambdaExp);
                }
                else
                {
                    // The cast succeeds because the i == 0 step stored an OrderBy or
                    // OrderByDescending result. The local variable is typed IQueryable<T>, so it
                    // must be cast back before ThenBy.
                    var o = queryable as IOrderedQueryable<T>;
                    queryable = asc ? Queryable.ThenBy(o, lambdaExp) : Queryable.ThenByDescending(o, lambdaExp);
                }
            }
            return queryable;
        }

        #region WhereCond 根据属性非空进行查询
        /// <summary>
        /// 通过给定的查询条件实例，对指定的数据集进行筛选
        /// 字符串、数值和时间类型字段进行相等查询（空白字符串忽略），Range<T> 类型视为范围查询，
        /// 值为 null 的类型忽略
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="self"></param>
        /// <param name="cond"></param>
        /// <returns></returns>
        public static IQueryable<TModel> WhereCond<TModel>(this IQueryable<TModel> self, object cond)
        {
            // Reads the public properties of cond's runtime type, so a null cond throws
            // NullReferenceException. Each property is handled on its own.
            var props = cond.GetType().GetProperties();

            foreach (var p in props)
            {
                if (p.GetCustomAttribute<WhereCondIgnoreAttribute>() != null) continue;

                var value = p.GetValue(cond);
                // Null values add no filter, so unset nullable fields and null strings leave the
                // query as it is.
                if (value == null)
                {
                    continue;
                }

                var propType = p.PropertyType;
                // The path is resolved before the type checks. A non-null property whose name
                // matches no writable model path therefore throws, even if its type falls through
                // every branch below.
                List<PropertyInfo> propChain = GetPropertyChain<TModel>(p.Name);

                if (new Type[] { typeof(string) }.Contains(propType))
                {
                    string strValue = value as string;
                    // Empty or whitespace strings add no filter; any other string must match
                    // exactly.
                    if (!string.IsNullOrWhiteSpace(strValue))
                    {
                        Expression<Func<TModel, bool>> predicate = BuildExpression<TModel>(
                          propChain,
                          value,
                          CompareType.Equal
                          );
                        self = self.Where(predicate);
                    }
                }
                else if (new Type[] { typeof(string),
                                      typeof(int?),
                                      typeof(bool?),
                                      typeof(DateTime?)
                }.Contains(propType))
                {
                    // A non-null int?, bool? or DateTime? boxes as its underlying type. That
                    // matches the .Value that BuildExpression adds to nullable model properties,
                    // so int? compares as int.
                    Expression<Func<TModel, bool>> predicate = BuildExpression<TModel>(
                       propChain,
                       value,
                       CompareType.Equal
                       );
                    self = self.Where(predicate);
                }
                else if (propType.IsNullableType() && propType.GetGenericElementType().IsEnum)
                {
                    Expression<Func<TModel, bool>> predicate = BuildExpression<TModel>(
                      propChain,
                      value,
                      CompareType.Equal
                      );
                    self = self.Where(predicate);
                }
                else if (new Type[] { typeof(int), typeof(bool), typeof(DateTime) }.Contains(propType)
                    || propType.IsEnum || propType.IsNumericType())
                {
                    // These types are never null, so they always filter. For example, an unset int
                    // property of 0 adds "model.X == 0".
                    Expression<Func<TModel, bool>> predicate = BuildExpression<TModel>(
                        propChain,
                        value,
                        CompareType.Equal
                        );
                    self = self.Where(predicate);
                }
                else if (propType.IsGenericType && propType.GetGenericTypeDefinition() == typeof(Range<>))
                {
                    // Each non-null bound adds its own inclusive Where. A Range with From = 10 and
                    // To = null gives only x >= 10. For a Range of a value type such as int, both
                    // bounds are never null, so an unset To of 0 still adds x <= 0.
                    var from = propType.GetProperty("From").GetValue(value);
                    var to = propType.GetProperty("To").GetValue(value);

                    if (from != null)
                    {
                        Expression<Func<TModel, bool>> predicate = BuildExpression<TModel>(
                          propChain,
                          from,
                          CompareType.GreaterThanOrEqual
                          );
                        self = self.Where(predicate);
                    }

                    if (to != null)
                    {
                        Expression<Func<TModel, bool>> predicate = BuildExpression<TModel>(
                          propChain,
                          to,
                          CompareType.LessThanOrEqual
                          );

                        self = self.Where(predicate);
                    }
                }
            }
            return self;
        }

        /// <summary>
        /// Splits a flat name into a path of public writable properties by repeated prefix
        /// matching. For example, "CustomerName" on a model whose Customer property has a Name
        /// gives [Customer, Name]. The match is case-sensitive and takes the first property whose
        /// name is a prefix, so with both Customer and CustomerName present, GetProperties order
        /// decides which is used.
        /// </summary>
        private static List<PropertyInfo> GetPropertyChain<T>(string propName)
        {
            var ret = new List<PropertyInfo>();
            var curPropName = propName;
            var type = typeof(T);
            while (!string.IsNullOrWhiteSpace(curPropName))
            {
                var prop = type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .Where(p => p.CanWrite)
                    .FirstOrDefault(p => curPropName.StartsWith(p.Name));
                if (prop == null)
                {
                    // The message holds the requested name, the path matched so far, and the type
                    // being searched at this step.
                    throw new Exception(string.Format("查询属性{0}，匹配上路径{1}，但原模型{2}没有可写属性{3}", propName, string.Join(".", ret), type.Name, curPropName));
                }
                ret.Add(prop);
                var curName = prop.Name;
                // Removes the matched prefix; the rest is searched on the property's type. The
                // loop ends when nothing, or only whitespace, remains.
                curPropName = curPropName.Substring(curName.Length, curPropName.Length - curName.Length);
                type = prop.PropertyType;
            }
            return ret;
        }

        /// <summary>
        /// Produces model =&gt; model.P1.P2... compared with a constant. A null or empty chain is
        /// rejected.
        /// </summary>
        private static Expression<Func<TModel, bool>> BuildExpression<TModel>(
            List<PropertyInfo> propChain,
            object propValue,
            CompareType compareType)
        {
            if (propChain == null)
                throw new ArgumentNullException("propChain");
            if (propChain.Count == 0)
                throw new ArgumentException("Argument is empty collection", "propChain");

            var parameter = Expression.Parameter(typeof(TModel));//定义参数，指model

            // Expression [临时变量名] = [参数名].[属性名1]
            Expression propExpression = null;
            foreach (var prop in propChain)
            {
                if (propExpression == null)
                {
                    propExpression = Expression.Property(parameter, prop.Name);
                }
                else
                {
                    propExpression = Expression.Property(propExpression, prop.Name);
                }

                if (prop.PropertyType.IsNullableType())
                {
                    // Nullable steps are unwrapped through Value so the comparison uses the
                    // underlying type. For example, int? Age with constant 30 becomes
                    // model.Age.Value == 30.
                    propExpression = Expression.Property(propExpression, "Value");
                }
            }

            //定义常数
            var constant = Expression.Constant(propValue);

            Expression body = null;
            // Any CompareType other than these three leaves body null, and Expression.Lambda then
            // throws ArgumentNullException.
            switch (compareType)
            {
                case CompareType.Equal:
                    // Both sides must have the same type. For example, a long condition value
                    // against an int model property makes Expression.Equal throw
                    // InvalidOperationException.
                    body = Expression.Equal(propExpression, constant);
                    break;

                case CompareType.GreaterThanOrEqual:
                    body = Expression.GreaterThanOrEqual(propExpression, constant);
                    break;

                case CompareType.LessThanOrEqual:
                    body = Expression.LessThanOrEqual(propExpression, constant);
                    break;

                default:
                    break;
            }

            return Expression.Lambda<Func<TModel, bool>>(body, parameter);
        }
        #endregion
    }
}
