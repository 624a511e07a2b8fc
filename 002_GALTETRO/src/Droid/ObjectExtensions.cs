/*
 * Wraps .NET values in a Java object so they can pass through APIs that take Java.Lang.Object, and
 * unwraps them again; ToNetObject disposes the wrapper, so each wrapped value can be read back
 * once.
 */
using System;
using Java.Lang;
using Java.Security;

namespace GALTETRO.Droid
{
    public static class ObjectExtensions
    {
        public static TObject ToNetObject<TObject>(
            this Java.Lang.Object value)
        {
            if (value == default(Java.Lang.Object))
                return default(TObject);

            if (!(value is JavaHolder))
                throw new InvalidOperationException(
                    "Unable to convert to .NET object. Only Java.Lang.Object created with .ToJavaObject() can be converted.");

            try
            {
                return (TObject)(value as JavaHolder).Instance;
            }
            finally
            {
                value.Dispose();
            }
        }

        public static Java.Lang.Object ToJavaObject<TObject>(
            this TObject value)
        {
            // Only null references map to null; value types are always wrapped, even 0 or false.
            if (object.Equals(value, default(TObject)) &&
                !typeof(TObject).IsValueType)
                return null;

            return new JavaHolder(value);
        }

    }
}
