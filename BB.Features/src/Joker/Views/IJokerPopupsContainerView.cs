/*
 * A popup container yielding Unit and implementing ICancallable, exposing primary, secondary and
 * error-handling ContainerNodes that host other views.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Joker.Views
{
    interface IJokerPopupsContainerView : IContentViewWithResult<Unit>, ICancallable
    {
        ContainerNode PrimaryContainer { get; }
        ContainerNode SecondaryContainer { get; }
        ContainerNode ErrorHandlingContainer { get; }
    }
}
