/*
 * Wraps any managed object in a Java.Lang.Object so Java-typed APIs can carry it.
 */
using Java.Lang;

namespace GALTETRO.Droid
{
    public class JavaHolder : Java.Lang.Object
    {
        public readonly object Instance;
        public JavaHolder(object instance)
        {
            Instance = instance;
        }
    }
}
