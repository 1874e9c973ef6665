/*
 * Rules popup that exposes a crab count and accepts a read-only list of crab views through
 * SetupCrabs.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using System.Collections.Generic;

namespace BB.Features.PickCrab.Lobby.Resources.Popups
{
    internal interface IPickCrabRulesPopupView
        : IContentViewWithResult<Unit>, IContentView, IDisposableOwner,
        ICancallable
    {
        int CrabsCount { get; }

        void SetupCrabs(IReadOnlyList<IContentView> crabView);
    }
}
