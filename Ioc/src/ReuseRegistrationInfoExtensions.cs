namespace Ioc
{
    public static class ReuseRegistrationInfoExtensions
    {
        /// <summary>
        /// The tag-list form of InstancePerMatchingLifetimeScope (BB.Bingo's SecondChanceModule passes its
        /// scope name in an object array); the registration keeps the first name.
        /// </summary>
        public static T InstancePerMatchingLifetimeScope<T>(this IReuseRegistrationInfo<T> info, params object[] scopeNames)
        {
            return info.InstancePerMatchingLifetimeScope((string)scopeNames[0]);
        }
    }
}
