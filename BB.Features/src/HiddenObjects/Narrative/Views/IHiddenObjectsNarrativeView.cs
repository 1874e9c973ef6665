/*
 * Cancellable narrative view that completes with Unit and raises separate events for continue and
 * skip clicks.
 */
namespace BB.Features.HiddenObjects.Narrative.Views
{
    using System;
    using BB.Assets;
    using BB.Controllers;
    using ContentSystem.Scenes;
    using Monosyne;

    internal interface IHiddenObjectsNarrativeView : IContentViewWithResult<Unit>, ICancallable
    {
        event Action ContinueClicked;

        event Action SkipClicked;
    }
}
