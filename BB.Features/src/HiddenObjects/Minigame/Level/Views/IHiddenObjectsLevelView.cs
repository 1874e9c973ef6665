/*
 * Content view of a level's items in a dictionary keyed by integer. It raises ItemClicked with the
 * clicked item component, and its controls can be activated or deactivated.
 */
namespace BB.Features.HiddenObjects.Minigame.Level.Views
{
    using System;
    using System.Collections.Generic;
    using BB.Assets;
    using BB.Features.HiddenObjects.Minigame.Level.Components;
    using ContentSystem.Scenes;

    internal interface IHiddenObjectsLevelView : IContentView, IDisposableOwner
    {
        event Action<IHiddenObjectsItemComponent> ItemClicked;

        IReadOnlyDictionary<int, IHiddenObjectsItemComponent> Items { get; }

        void ActivateControls();

        void DeactivateControls();
    }
}
