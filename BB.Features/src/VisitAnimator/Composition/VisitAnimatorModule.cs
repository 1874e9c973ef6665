using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.VisitAnimator.Composition
{
    /// <summary>
    /// One visit animator per widget view type and session, shared by the widget that plays it and
    /// the features that register their animations with it.
    /// </summary>
    public class VisitAnimatorModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterGeneric(typeof(VisitAnimator<>))
                .As(new[] { typeof(IVisitAnimator<>) })
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
        }
    }
}
