/*
 * Do-nothing header view registered as the layout's header fallback: every setter is empty and
 * SunPlaceholder is null, so calls made against it have no visible effect.
 */
using BB.Bingo.Common.Views;
using BB.Features.Inventory.CityTitle.Views;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.Common
{
    internal class NullHeaderView : NullContentViewBase, IHeaderView
    {
        /// <summary>
        /// Returns null, so any caller using the placeholder must handle its absence.
        /// </summary>
        public ContainerNode SunPlaceholder => null;
        
        /// <summary>
        /// Title views are ignored, and nothing is kept for a later removal.
        /// </summary>
        public void SetTitleView(ICityTitleView view) {}
        public void RemoveTitleView(ICityTitleView view) {}

        public void SetRoundSoonLabels()
        {
        }

        public void SetUserNeededLabels(int neededUsers, bool userWaitStartRound)
        {
        }

        public void SetRoundOverLabels()
        {
        }

        public void SetTimerLabels(int time, bool userWaitStartRound)
        {
        }

        public void SetBingosLeftLabels(int bingosLeft, bool userWaitStartRound)
        {
        }

        public void SetBallsLeftLabels(int ballsLeft)
        {
        }

        public void SetBallsLeftToNewRoundLabels(int ballsLeft)
        {
        }

        public void SetWelcomeLabels(string cityName)
        {
        }
    }
}
