using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Passage.Assets.Scripts
{
    using System;
    using System.Collections;
    using System.Linq.Expressions;

    /// <summary>
    /// Klasa udostępniająca metody przydatne przy kontroli prawidłowości parametrów, wartości zmiennych i innych aspektów programu.
    /// </summary>
    public static class Assert
    {
        /// <summary>
        /// Rzuca wyjątek ArgumentNullException, jeżeli przekazany parametr utrzymany w Expression ma wartość null.
        /// </summary>
        /// <typeparam name="T">Typ przekazywanego parametru.</typeparam>
        /// <param name="argumentValue">Wartość parametru.</param>
        /// <param name="argumentExpression">Expression z parametrem.</param>
        /// <returns>Wartość parametru.</returns>
        public static T ArgumentIsNotNull<T>(T argumentValue, Expression<Func<object>> argumentExpression)
        {
            // Fails fast before anything reads the value; a non-null value is returned so the call
            // can be used inline in assignments.
            if (argumentValue == null)
            {
                // The name comes from the expression, so the expression must be a plain member
                // access such as () => field; any other shape fails here with a null reference
                // instead of the intended exception.
                var lambdaExpression = argumentExpression as LambdaExpression;
                var memberExpression = lambdaExpression.Body as MemberExpression;
                string name = memberExpression.Member.Name;
                throw new ArgumentNullException(name);
            }

            return argumentValue;
        }

        /// <summary>
        /// Rzuca wyjątek ArgumentNullException lub ArgumentException, jeżeli przekazany parametr utrzymany w Expression ma wartość null lub jest pustą listą.
        /// </summary>
        /// <param name="argumentValue">Wartość parametru.</param>
        /// <param name="argumentExpression">Expression z parametrem.</param>
        /// <returns>Wartość parametru.</returns>
        public static IEnumerable ArgumentIsNotNullOrEmpty(IEnumerable argumentValue, Expression<Func<object>> argumentExpression)
        {
            // Checks emptiness by asking for one element only, so a lazy sequence is not fully
            // enumerated, though it may be enumerated once here and again by the caller.
            if (argumentValue == null || argumentValue.GetEnumerator().MoveNext() == false)
            {
                var lambdaExpression = argumentExpression as LambdaExpression;
                var memberExpression = lambdaExpression.Body as MemberExpression;
                string name = memberExpression.Member.Name;
                // Null and empty both raise ArgumentException, not ArgumentNullException.
                throw new ArgumentException("Argument is null or empty.", name);
            }

            return argumentValue;
        }
    }
}
