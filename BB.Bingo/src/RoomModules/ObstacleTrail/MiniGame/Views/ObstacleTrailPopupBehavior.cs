/*
 * Showing behaviour for an obstacle-trail popup. Showing uses the options passed in, and hiding
 * uses RefreshOnLaunch. The hide sequence adds a part tied to the popup's HideAsync before the
 * base hide parts are built.
 */
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailPopupBehavior : GenericShowingBehavior
    {
        private readonly IObstacleTrailMinigamePopupView _popup;

        public ObstacleTrailPopupBehavior(IObstacleTrailMinigamePopupView popup, ShowingBehaviorOptions showingBehaviorOptions)
        {
            _popup = popup;
            ShowOptions = showingBehaviorOptions;
            HideOptions = ShowingBehaviorOptions.RefreshOnLaunch;
        }

        protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, Assets.IContentView child)
        {
            // Of the three callbacks passed, only the second does work, returning the popup's hide
            // task; the first and last are empty.
            builder.AddPart(new PartBehavior(view, () => { }, () => _popup.HideAsync(), () => { }));

            base.OnBuildHide(builder, view, child);
        }
    }
}
