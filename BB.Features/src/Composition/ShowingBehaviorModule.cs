/*
 * Registers snapshot and showing-behaviour services, plus a delegate that builds a
 * ShowingBehaviorBuilder for a given container node and child view.
 */
namespace BB.Features.Composition
{
    using BB.Assets;
    using BB.Features.Composition.Infra;
    using BB.UI.ShowingBehavior;
    using BB.UI.Snapshots;
    using Ioc;
    using Monosyne.Scene.V3;

    public class ShowingBehaviorModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<ISnapshotManager, SnapshotManager>().SingleInstance();
            container.Register<ISnapshotFactory, SnapshotFactory>();
            container.Register<IShowingBehaviorManager, ShowingBehaviorManager>();
            container.Register<IShowingBehaviorPartsFactory, ShowingBehaviorPartsFactory>();
            // The delegate captures the container c, so the parts factory and snapshot manager are
            // resolved on each call rather than at registration. The snapshot manager is a single
            // instance, so every builder shares it.
            container.RegisterDelegate(c => new System.Func<ContainerNode, IContentView, ShowingBehaviorBuilder>(
                (ContainerNode view, IContentView child) => CreateShowingBehaviorBuilder(view, child, c)));
        }

        private static ShowingBehaviorBuilder CreateShowingBehaviorBuilder(
            ContainerNode view, 
            IContentView child, 
            IContainer container)
        {
            return new ShowingBehaviorBuilder(
                view,
                child,
                container.Resolve<IShowingBehaviorPartsFactory>(),
                container.Resolve<ISnapshotManager>());
        }
    }
}
