namespace BB.Utils
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// The object as T (a view interface as the content view it is); throws InvalidCastException
        /// when it is not one.
        /// </summary>
        public static T CastTo<T>(this object obj) => (T)obj;
    }
}
