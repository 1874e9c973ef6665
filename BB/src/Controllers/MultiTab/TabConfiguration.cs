/*
 * Holds immutable per-tab settings: whether a tab's controller is cached when the tab is left,
 * plus the RecreateActive and RestartActive flags. Default and Caching are shared instances that
 * differ only in caching. The shorter constructors default RecreateActive to true and
 * RestartActive to false.
 */
namespace BB.Controllers.MultiTab
{
    public class TabConfiguration
    {
        public static readonly TabConfiguration Default = new TabConfiguration(false);
        public static readonly TabConfiguration Caching = new TabConfiguration(true);

        public readonly bool IsCacheEnabled;
        public readonly bool RecreateActive;
        public readonly bool RestartActive;

        public TabConfiguration(bool isCacheEnabled)
            : this(isCacheEnabled, true, false)
        {
        }

        /// <summary>
        /// The form the inventory's tier tabs call (shouldCache:); the same defaults.
        /// </summary>
        public TabConfiguration(bool shouldCache, bool recreateActive = true)
            : this(shouldCache, recreateActive, false)
        {
        }

        public TabConfiguration(bool isCacheEnabled, bool recreateActive, bool restartActive = false)
        {
            IsCacheEnabled = isCacheEnabled;
            RecreateActive = recreateActive;
            RestartActive = restartActive;
        }
    }
}
