/*
 * Header view of the regular room. It finds its text nodes and placeholders once in the
 * constructor, then rewrites the title and subtitle texts for each room phase. Every count-based
 * subtitle uses the singular form for any value of 1 or less. The city title view goes into the
 * short placeholder when it fits there, and otherwise into the long placeholder after its origin
 * is shifted by half its width.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.Header.HeaderTable.Common;
using BB.Features.Inventory.CityTitle.Views;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.Regular.Views
{
    internal class HeaderView : UiControl, IHeaderView
    {
        /// <summary>
        /// These base phrases are prefixed with SelectCards when the user is not waiting for the
        /// round, for example "Select Cards now. New round will start after:".
        /// </summary>
        private const string NewRoundWillStartAfter = "New round will start after:";
        private const string NewRoundWillStartIn = "New round will start in";
        private const string SelectCards = "Select Cards now.";

        private readonly AbstractTextRendererNode _headerTitle;
        private readonly AbstractTextRendererNode _headerSubTitle;
        private readonly ControlNode _longTitleView;
        private readonly ControlNode _shortTitleView;

        public ContainerNode SunPlaceholder { get; }

        public HeaderView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _headerSubTitle = _rootNode.FindById<AbstractTextRendererNode>("txt_subtitle");
            _headerTitle = _rootNode.FindById<AbstractTextRendererNode>("txt_title");
            _longTitleView = _rootNode.FindById<ControlNode>("title_ph_long");
            _shortTitleView = _rootNode.FindById<ControlNode>("title_ph_short");
            SunPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("sun_ph");
        }

        public void SetTitleView(ICityTitleView view)
        {
            if (CheckIsTitleShort(view))
            {
                SetShortTitleView(view);
            }
            else
            {
                SetLongTitleView(view);
            }
        }

        public void RemoveTitleView(ICityTitleView view)
        {
            // The view is removed from both placeholders because SetTitleView may have put it in
            // either one.
            _longTitleView.RemoveChild(view, ComponentRemoveMode.KeepInMemory);
            _shortTitleView.RemoveChild(view, ComponentRemoveMode.KeepInMemory);
        }

        public void SetUserNeededLabels(int neededUsers, bool userWaitStartRound)
        {
            _headerTitle.SetText(userWaitStartRound ? NewRoundWillStartAfter : $"{SelectCards} {NewRoundWillStartAfter}");
            // For example, 2 gives "2 more players join" and 1 gives "1 more player joins". Zero
            // also takes the singular form.
            _headerSubTitle.SetText(neededUsers > 1 ? $"{neededUsers} more players join" : $"{neededUsers} more player joins");
        }

        public void SetRoundOverLabels()
        {
            _headerTitle.SetText("Round Over!");
            _headerSubTitle.SetText("New round starting!");
        }

        public void SetRoundSoonLabels()
        {
            _headerTitle.SetText("Buy Cards To Play!");
            _headerSubTitle.SetText("New round starting!");
        }

        public void SetTimerLabels(int time, bool userWaitStartRound)
        {
            _headerTitle.SetText(userWaitStartRound ? NewRoundWillStartIn : $"{SelectCards} {NewRoundWillStartIn}");
            // For example, 5 gives "5 seconds", while 1 and 0 give the singular "second".
            _headerSubTitle.SetText(time > 1 ? $"{time} seconds" : $"{time} second");
        }

        public void SetBingosLeftLabels(int bingosLeft, bool userWaitStartRound)
        {
            _headerTitle.SetText(userWaitStartRound ? NewRoundWillStartAfter : $"{SelectCards} {NewRoundWillStartAfter}");
            // For example, 3 gives "3 Bingos" and 1 gives "1 Bingo".
            _headerSubTitle.SetText(bingosLeft > 1 ? $"{bingosLeft} Bingos" : $"{bingosLeft} Bingo");
        }        

        public void SetBallsLeftLabels(int ballsLeft)
        {
            _headerTitle.SetText("Select Cards now & join current Round within:");
            // The two balls-left methods differ only in their title and share this subtitle logic.
            SetBallsLeftSubtitle(ballsLeft);
        }

        public void SetBallsLeftToNewRoundLabels(int ballsLeft)
        {
            _headerTitle.SetText("New Round will be available within:");
            SetBallsLeftSubtitle(ballsLeft);
        }

        public void SetWelcomeLabels(string cityName)
        {
            _headerTitle.SetText($"Welcome to {cityName}");
            _headerSubTitle.SetText("Buy Cards To Play!");
        }

        private void SetShortTitleView(ICityTitleView view)
        {
            view.Scale(_shortTitleView, StretchMode.Contain, StretchDirection.DownOnly);
            _shortTitleView.AddChild(view);
        }

        private void SetLongTitleView(ICityTitleView view)
        {
            // The origin moves left by half the content width. For example, content 300 wide gets
            // origin (-150, 0). This happens before scaling into the long placeholder.
            var contentWidth = view.Content.BoundingRect.Width;
            var newOrigin = new Vector2D(-contentWidth / 2, 0);
            view.Content.TransformModel.Origin = newOrigin;
            view.Scale(_longTitleView, StretchMode.Contain, StretchDirection.DownOnly);
            _longTitleView.AddChild(view);
        }

        private bool CheckIsTitleShort(ICityTitleView view)
        {
            const StretchMode mode = StretchMode.Fill;
            const StretchDirection direction = StretchDirection.DownOnly;
            // Only the vertical factor of the Fill, down-only scale is applied to the width. For
            // example, content 400 wide with scale.Y 0.5 gives 200, which fits a short placeholder
            // 250 wide.
            var scale = Stretch.CalculateScale(mode, direction, _shortTitleView.BoundingRect.Size(), view.Content.BoundingRect.Size());
            var resultContentWidth = (view.Content.BoundingRect.Width * scale.Y);
            return resultContentWidth <= _shortTitleView.BoundingRect.Width;
        }

        private void SetBallsLeftSubtitle(int ballsLeft)
        {
            _headerSubTitle.SetText(ballsLeft > 1 ? $"{ballsLeft} Balls" : $"{ballsLeft} Ball");
        }
    }
}
