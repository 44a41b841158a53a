using System;
using System.Linq;
using System.Security;

namespace EvteTo.Elbelix.Client.Extensions
{
    /// <summary>
    /// Converts loosely typed stored setting values into a requested type, trying exact type,
    /// assignability, enum text, IConvertible and finally SecureString in that order.
    /// </summary>
    public static class TypeCastExtensions
    {
        /// <summary>
        /// Try to cast property value for storage
        /// </summary>
        /// <remarks>
        /// <para>This method sets value to the default of T if returns false.</para>
        /// </remarks>
        /// <typeparam name="T">Target type</typeparam>
        /// <param name="this"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool TryCastValue<T>(this object @this, out T value)
        {
            var type = typeof(T);
            value = default;
            var success = false;

            // Any exception from a conversion step is swallowed and reported as false, so callers
            // never see a parse or cast failure, only the default value.
            try
            {
                // null vs. value type
                if (@this == null)
                {
                    // A null source succeeds for reference types and Nullable<T>, leaving value
                    // null, but fails for plain value types because default(T) would pass off as a
                    // real value.
                    if (type.IsValueType)
                    {
                        // target is nullable ?
                        if (Nullable.GetUnderlyingType(type) != null)
                        {
                            return true;
                        }

                        // non-nullable
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }

                // same type ?
                if (@this.GetType() == type)
                {
                    success = true;
                    value = (T)@this;
                }

                // value is assignable from target ?
                else if (type.IsAssignableFrom(@this.GetType()))
                {
                    success = true;
                    value = (T)@this;
                }

                // value is string and target is Enum or its underlying type
                else if (type.IsEnum)
                {
                    string src = @this.ToString();
                    // Enum names are matched case-sensitively by Enum.IsDefined; a name that
                    // differs in case falls through to the numeric and IConvertible attempts.
                    if (Enum.IsDefined(type, src))
                    {
                        success = true;
                        value = (T)Enum.Parse(type, src);
                    }
                    else
                    {
                        // Numeric text such as "3" is accepted even if 3 is not a defined member,
                        // so an enum can end up holding an undeclared value.
                        if (int.TryParse(src, out int num))
                        {
                            success = true;
                            value = (T)Enum.ToObject(type, num);
                        }
                    }
                }

                // value is convertible to target
                if (!success && type.GetInterface("System.IConvertible") != null)
                {
                    var ret = Convert.ChangeType(@this, type);
                    if (ret != null)
                    {
                        success = true;
                        value = (T)ret;
                    }
                }

                // value is string and target is SecureString
                if (!success && type == typeof(SecureString))
                {
                    // The SecureString is filled one character at a time from ToString() and is
                    // not made read-only here.
                    var secureValue = new SecureString();
                    var original = @this.ToString();
                    if (original != null)
                    {
                        original.ToList().ForEach(c => secureValue.AppendChar(c));
                        success = true;
                        value = (T)(object)secureValue;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return success;
        }
    }
}
