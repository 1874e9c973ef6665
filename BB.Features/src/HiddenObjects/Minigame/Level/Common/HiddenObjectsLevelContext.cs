/*
 * Bundles what one level round needs: the round data, the control popup view and a running log of
 * user clicks kept in arrival order.
 */
using System.Collections.Generic;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.HiddenObjects.Minigame.Level.Views;

namespace BB.Features.HiddenObjects.Minigame.Level.Common
{
    internal class HiddenObjectsLevelContext : IHiddenObjectsLevelContext
    {
        /// <summary>
        /// Grows only through AddUserClick. Clicks exposes this same list read-only, so readers see
        /// clicks added later.
        /// </summary>
        private readonly List<ClickModel> _clickList;

        public HiddenObjectsLevelContext(LevelRoundModel data, IHiddenObjectsLevelControlPopupView popupView)
        {
            Data = data;
            PopupView = popupView;
            _clickList = new List<ClickModel>();
        }

        public IReadOnlyCollection<ClickModel>     Clicks    => _clickList;
        public LevelRoundModel               Data      { get; }
        public IHiddenObjectsLevelControlPopupView PopupView { get; }

        public void AddUserClick(ClickModel click)
        {
            _clickList.Add(click);
        }
    }
}
