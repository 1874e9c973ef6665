/*
 * Rules page that is both a chef page and a content view and raises BackButtonClicked.
 */
using System;
using BB.Assets;
using BB.Features.Chef.Popup.Common;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Rules
{
    internal interface IChefRulesPage : IChefPage, IContentView, IDisposableOwner, IDisposable
    {
        event Action BackButtonClicked;
    }
}
