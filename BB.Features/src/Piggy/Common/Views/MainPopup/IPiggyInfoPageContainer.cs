/*
 * An internal content view that also owns disposables and exposes its pages as ControlNode items.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System.Collections.Generic;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    internal interface IPiggyInfoPageContainer : IContentView, IDisposableOwner
    {
        IEnumerable<ControlNode> Pages { get; }
    }
}
