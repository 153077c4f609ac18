/*
 * Orders a LINQ query by a member named at runtime by building the OrderBy or OrderByDescending
 * call as an expression tree, so the query provider can translate it.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace rennozo.Models.Helpers
{
    public static class Extensions
    {
        public static IQueryable<T> OrderByPropertyOrField<T>(this IQueryable<T> queryable, string propertyOrFieldName, bool ascending = true)
        {
            var type = typeof(T);
            var command = ascending ? "OrderBy" : "OrderByDescending";

            var parameter = Expression.Parameter(type);
            // Throws ArgumentException when T has no property or field with that name.
            var exp = Expression.PropertyOrField(parameter, propertyOrFieldName);
            var lambda = Expression.Lambda(exp, parameter);

            // The member's type is the second generic argument, which picks the matching Queryable
            // overload.
            var orderByExpression = Expression.Call(typeof(Queryable), command, new Type[] { type, exp.Type }, queryable.Expression, lambda);
            return queryable.Provider.CreateQuery<T>(orderByExpression);
        }
    }
}
