/*
 * Static guard checks that return silently on valid input and throw otherwise. The exceptions
 * carry no message or parameter name, so a caller only learns which kind of check failed, not
 * which argument.
 */
using System;
using System.Collections;
using System.Collections.Generic;


//断言工具类,用于验证方法参数的有效性，类似于 System.Diagnostics.Debug.Assert 方法。



namespace brimebex.Common
{
    public static class Assert
    {
        public static void IsNotNull(Object obj)
        {
            if (obj == null)
                throw new ArgumentNullException();
        }

        /// <summary>
        /// Arguments are checked in order and the first null throws; Mapper uses this to check
        /// several constructor arguments in one call.
        /// </summary>
        public static void IsNotNull(params Object[] objects)
        {
            foreach (var obj in objects)
                IsNotNull(obj);
        }

        /// <summary>
        /// A string argument binds here rather than to the IEnumerable overload, because string is
        /// the more specific type.
        /// </summary>
        public static void IsNotEmpty(string obj)
        {
            if (string.IsNullOrEmpty(obj))
                throw new ArgumentException();
        }

        public static void IsNotEmpty(Array array)
        {
            IsNotNull(array);
            if (array.Length <= 0)
                throw new ArgumentException();
        }

        public static void IsNotEmpty(ICollection collection)
        {
            IsNotNull(collection);
            if (collection.Count <= 0)
                throw new ArgumentException();
        }

        public static void IsNotEmpty<T>(ICollection<T> collection)
        {
            IsNotNull(collection);
            if (collection.Count <= 0)
                throw new ArgumentException();
        }

        /// <summary>
        /// Only the first MoveNext is performed, so a lazy sequence is started but not fully
        /// enumerated.
        /// </summary>
        public static void IsNotEmpty(IEnumerable array)
        {
            IsNotNull(array);
            var e = array.GetEnumerator();
            if (!e.MoveNext())
                throw new ArgumentException();
        }

        /// <summary>
        /// Both bounds are inclusive: with min 1 and max 5, a value of 5 passes and 6 throws.
        /// </summary>
        public static void IsBetween(Int32 value, Int32 min, Int32 max)
        {
            if (value < min || value > max)
                throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Throws a plain Exception, not an argument exception, unlike the other checks.
        /// </summary>
        public static void IsTrue(Boolean value)
        {
            if (value == false)
                throw new Exception();
        }

        public static void IsFalse(Boolean value)
        {
            if (value == true)
                throw new Exception();
        }
    }
}
