namespace BB.Utils
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// The object as T (a view interface as the content view it is); throws InvalidCastException
        /// when it is not one.
        /// </summary>
        public static T CastTo<T>(this object obj) => (T)obj;

        /// <summary>
        /// Runs the action on the object (the featured deck popup's form for acting on a found tab or
        /// raising its events).
        /// </summary>
        public static void Apply<T>(this T obj, System.Action<T> action) => action(obj);
    }
}
