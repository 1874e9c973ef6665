/*
 * Disposable flag holder: WasFeatureShown reports the state, and SetShown marks it.
 */
using System;

namespace BB.Slots.Machines.Game962.Flow.Modules.WildLanding.Services
{
    internal interface IPuppyLoveWildLandingCounter : IDisposable
    {
        bool WasFeatureShown { get; }

        void SetShown();
    }
}
