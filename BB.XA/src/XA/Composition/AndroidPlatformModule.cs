/*
 * Supplies the Android composition modules in two groups and lets subclasses append their own
 * modules to each group. Both properties are lazy iterators, so each enumeration creates a new set
 * of module objects. The fixed modules come first and the subclass modules follow.
 */
using System.Collections.Generic;
using BB.App.Composition;
using BB.Features.Bootstrap;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using BB.XA.AppsFlyer;
using BB.XA.Utils.Composition;

namespace BB.XA.Composition
{
    public abstract class AndroidPlatformModule
    {
        private readonly MainActivity _activity;
        private readonly EarlyBootstrapper _earlyBootstrapper;

        protected AndroidPlatformModule(
            MainActivity activity,
            EarlyBootstrapper earlyBootstrapper)
        {
            _activity = activity;
            _earlyBootstrapper = earlyBootstrapper;
        }

        public IEnumerable<ICompositionModule> AdditionalModules
        {
            get
            {
                // The early bootstrapper given to the constructor is wrapped first, ahead of the
                // feature modules.
                yield return new EarlyBootstrapperModule(_earlyBootstrapper);

                // Only the activity's application context is passed, and it is read at enumeration
                // time.
                yield return new AndroidFacebookModule(_activity.ApplicationContext);
                yield return new AndroidOneRewardModule();
                yield return new XplatIxtalorModule();
                yield return new AndroidGooglePlayServicesModule();
                yield return new AndroidUtilsModule();

                foreach (ICompositionModule compositionModule in GetAdditionalModules())
                {
                    yield return compositionModule;
                }
            }
        }

        public IEnumerable<ICompositionModule> InitialModules
        {
            get
            {
                // AndroidBaseModule leads the initial group, ahead of every subclass module.
                yield return new AndroidBaseModule(_activity);

                foreach (ICompositionModule compositionModule in GetInitialModules())
                {
                    yield return compositionModule;
                }
            }
        }

        protected abstract IEnumerable<ICompositionModule> GetAdditionalModules();

        protected abstract IEnumerable<ICompositionModule> GetInitialModules();
    }
}
