/*
 * State of one running level: the round data, the control popup, and the user's clicks. The clicks
 * are exposed read-only, so callers add through AddUserClick.
 */
namespace BB.Features.HiddenObjects.Minigame.Level.Common
{
    using System.Collections.Generic;
    using BB.Features.HiddenObjects.Common.Models;
    using BB.Features.HiddenObjects.Minigame.Level.Views;

    internal interface IHiddenObjectsLevelContext
    {
        IReadOnlyCollection<ClickModel> Clicks { get; }

        LevelRoundModel Data { get; }
        
        IHiddenObjectsLevelControlPopupView PopupView { get; }

        void AddUserClick(ClickModel click);
    }
}
