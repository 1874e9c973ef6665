/*
 * Immutable decision about which screens to show when credits run out, built only through its
 * static factories. DoNotHandle leaves every flag false, and HandleWithFeatures sets OpenStore
 * from its fallback argument.
 */
using System.Collections.Generic;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Utils;

namespace BB.Features.Credits.OutOfCredits
{
    public class OutOfCreditsHandlingParams
    {
        public readonly bool OpenPiggy;
        public readonly bool OpenStore;
        public readonly bool TriggerFeatures;
        public readonly IEnumerable<FeatureModel> Features;

        public static OutOfCreditsHandlingParams DoNotHandle() => new OutOfCreditsHandlingParams(false, false);
        public static OutOfCreditsHandlingParams HandleWithPiggy() => new OutOfCreditsHandlingParams(true, false);
        public static OutOfCreditsHandlingParams HandleWithStore() => new OutOfCreditsHandlingParams(false, true);

        public static OutOfCreditsHandlingParams HandleWithFeatures(IEnumerable<FeatureModel> features, bool useStoreFallback) => 
            new OutOfCreditsHandlingParams(false, useStoreFallback, features);

        private OutOfCreditsHandlingParams(bool openPiggy, bool openStore, IEnumerable<FeatureModel> features = null)
        {
            OpenPiggy = openPiggy;
            OpenStore = openStore;
            // Derived rather than passed in: null or empty features leave it false, so
            // HandleWithFeatures(empty, true) acts like HandleWithStore.
            TriggerFeatures = !features.IsNullOrEmpty();
            Features = features;
        }
    }
}
