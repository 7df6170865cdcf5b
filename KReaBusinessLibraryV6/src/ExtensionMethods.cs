/*
 * General-purpose extension methods: enumeration helpers, extraction of a member name from a
 * lambda expression, tab indentation of strings, mirroring of a Data value, and localized enum
 * labels looked up through Project.Localizer. GetPropertyName passes the lambda body to a private
 * walker over the expression tree.
 */
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace KReaBusinessLibraryV6
{
    public static class ExtensionMethods
    {
        #region Methods

        public static void ForEach<T>(this IEnumerable<T> en, Action<T> action)
        {
            foreach (T obj in en)
                action(obj);
        }

        /// <summary>
        /// Finds the first T in an IEnumerable where the predicate function results to true
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="enumerable"></param>
        /// <param name="predicate"></param>
        /// <returns>null if not found</returns>
        public static T FindFirst<T>(this IEnumerable<T> enumerable, Func<T, bool> predicate)
        {
            foreach (T o in enumerable)
            {
                if (predicate(o))
                {
                    return o;
                }
            }

            // default(T) is null for reference types but a real value such as 0 for value types,
            // so a match on that value cannot be told apart from no match.
            return default(T);
        }

        public static bool In<T>(this T val, params T[] values)
           where T : struct
        {
            return Enumerable.Contains<T>(values, val);
        }

        public static string GetPropertyName<TObject>(this TObject type,
         Expression<Func<TObject, object>> propertyRefExpr)
        {
            return GetPropertyNameByReflexion(propertyRefExpr.Body);
        }

        #endregion Methods

        #region Private Methods

        private static string GetPropertyNameByReflexion(Expression propertyRefExpr)
        {
            if (propertyRefExpr == null)
                throw new ArgumentNullException("propertyRefExpr", "propertyRefExpr is null.");

            MemberExpression memberExpr = propertyRefExpr as MemberExpression;
            if (memberExpr == null)
            {
                // A lambda returning a value-type member as object wraps the member access in a
                // Convert node, for example x => x.Count; unwrapping it exposes the member.
                UnaryExpression unaryExpr = propertyRefExpr as UnaryExpression;
                if (unaryExpr != null && unaryExpr.NodeType == ExpressionType.Convert)
                    memberExpr = unaryExpr.Operand as MemberExpression;
            }

            if (memberExpr != null && (memberExpr.Member.MemberType == MemberTypes.Property || memberExpr.Member.MemberType == MemberTypes.Field))
                return memberExpr.Member.Name;

            throw new ArgumentException("No property reference expression was found.",
             "propertyRefExpr");
        }

        #endregion Private Methods

        //UTILITE
        public static string AddTab(this string src, int nbSaut)
        {
            var list = Enumerable.Repeat("\t", nbSaut);
            var tab = string.Empty;
            // Aggregate throws on an empty sequence, so a count of zero skips it and returns src
            // unchanged, while Enumerable.Repeat above already rejects negative counts; nbSaut 2
            // gives two tabs before src.
            if (nbSaut > 0)
                tab = list.Aggregate((sum, next) => sum + next);
            return tab + src;
        }

        public static void Transpose(this Data data, double refValue)
        {
            // Mirrors the value about refValue: refValue 10 and Value 3 give 7.
            data.Value = refValue - data.Value;
        }

        public static string LocalizedString(this Enum val)
        {
            string type = val.GetType().Name;

            // The key is the enum type's simple name followed by the member, for example
            // EnumInterne.Externe, looked up in the Enumerations group.
            string key = $"{type}.{val}";

            return Project.Localizer[key, LocalizedGroup.Enumerations];
        }
    }
}
