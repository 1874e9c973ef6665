/*
 * Controls one promo banner on a ladder level through the "banner" control component, and holds an
 * optional reward view in the reward slot. Activate sets the "active" or "inactive" state at once,
 * and the show action plays "show" and then activates the banner as enabled. Most other members
 * return actions that switch to a named state and wait. The reward view is fitted into the slot
 * when added, and removed from the slot and handed back when extracted.
 */
using BB.MonosyneExt.Utils; using Monosyne.Scene.Components; using Monosyne.Scene.V3; using Monosyne.Utils; using Monosyne.Renderers; using BB.Assets; using Monosyne.Actions; using BB.MonosyneExt.Actions;
using BB.Bingo.RoomModules.HeartsOrSpades.MiniGame.Views;
using BB.MonosyneExt;
using Monosyne;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Views
{
    internal class HosLadderBannerComponent : IHosLadderBannerComponent
    {
        private readonly IControlComponentHolder _rootComponentHolder;
        private readonly ContainerNode _rewardPlaceholder;
        private readonly ContainerNode _rewardIconSizeHolder;

        private IContentView _rewardView;

        /// <summary>
        /// Set by Activate and by the switch action; only Activate reads it, to pick between the
        /// "active" and "inactive" states.
        /// </summary>
        private bool _isEnabled;

        public HosLadderBannerComponent(ContainerNode rootNode)
        {
            _rootComponentHolder = rootNode.FindById<IControlComponentHolder>(@"banner");
            _rewardPlaceholder = rootNode.FindById<ContainerNode>(@"reward_ph");
            _rewardIconSizeHolder = rootNode.FindById<ContainerNode>(@"reward_icon_size");
        }

        /// <summary>
        /// Only Activate changes it, and only to true, so once active the banner stays active for
        /// the life of this object.
        /// </summary>
        public bool IsActive { get; private set; }

        public bool IsRewardViewProvided => _rewardView != null;

        public Size RewardsHolderSize => _rewardPlaceholder.BoundingRect.Size();

        public Size RewardIconSize => _rewardIconSizeHolder.BoundingRect.Size();

        public void Activate(bool enabled)
        {
            IsActive = true;
            _isEnabled = enabled;

            var state = _isEnabled ? "active" : "inactive";
            _rootComponentHolder.ToState(state);
        }

        /// <summary>
        /// Activation runs after the "show" state has finished, so IsActive turns true at the end
        /// of the show.
        /// </summary>
        public AbstractAction GetShowAction() =>
            new Sequence(_rootComponentHolder.ChangeStateAndWait(@"show"),
                new FuncIntervalAction(() => Activate(true), true));

        public AbstractAction GetHideAction(bool faded)
        {
            if (!faded)
                return _rootComponentHolder.ChangeStateAndWait(@"hide");
            return _rootComponentHolder.ChangeStateAndWait(@"hide_fade");
        }

        /// <summary>
        /// Marks the banner enabled after the "switch" state, without changing IsActive or setting
        /// another state.
        /// </summary>
        public AbstractAction GetSwitchAction() =>
            new Sequence(_rootComponentHolder.ChangeStateAndWait("switch"),
                new FuncIntervalAction(() => _isEnabled = true, true));

        public AbstractAction GetPresentationAction() =>
            _rootComponentHolder.ChangeStateAndWait("presentation");

        public AbstractAction GetSmallWinAction() =>
            _rootComponentHolder.ChangeStateAndWait(@"win_small");

        /// <summary>
        /// A banner that was never activated produces an empty action, so it plays no big-win
        /// animation.
        /// </summary>
        public AbstractAction GetBigWinAction()
        {
            if (!IsActive)
                return EmptyAction.Instance;
            return _rootComponentHolder.ChangeStateAndWait(@"win_big");
        }

        public AbstractAction GetSummaryWinAction() =>
            _rootComponentHolder.ChangeStateAndWait(@"win_summary");

        /// <summary>
        /// Keeps the reference, which IsRewardViewProvided and ExtractRewardView rely on.
        /// </summary>
        public void AddRewardView(IContentView rewardView)
        {
            _rewardView = rewardView;
            _rewardPlaceholder.AddWithScaling(rewardView, StretchMode.Fit);
        }

        /// <summary>
        /// The field still points to the view after removal, so IsRewardViewProvided remains true.
        /// </summary>
        public IContentView ExtractRewardView()
        {
            _rewardPlaceholder.RemoveChild(_rewardView);
            return _rewardView;
        }
    }
}
