/*
 * Concrete rank row that binds either a RankUser or an empty reward slot to text nodes and
 * state-driven controls. Fill writes the name, coins, credits and rank and picks the BFF mode
 * state. Reset instead shows only the reward amounts for an empty place. Visibility changes pair
 * Content.Visible with the "user_item" control's state, and SetDescriptionType selects that
 * control's look. Avatar, badge and flag handling come from RankItemViewBase, and the Fill and
 * Reset overrides call the base first.
 */
using System.Threading.Tasks;
using BB.Bingo.Common.Utils;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Features.City.Models;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Core;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views
{
    internal class RankItemView : RankItemViewBase
    {
        private readonly ControlNode _userItem;
        
        private readonly AbstractTextRendererNode _nameText;
        private readonly AbstractTextRendererNode _userPlaceText;
        private readonly AbstractTextRendererNode _userPlaceSuffixText;
        private readonly AbstractTextRendererNode _coinsText;
        private readonly AbstractTextRendererNode _creditsText;

        private readonly ContainerNode _flagPlaceholder;
        private readonly ContainerNode _userFramePlaceholder;
            
        private readonly IControlComponentHolder _markersComponentHolder;
        private readonly IControlComponentHolder _userActiveModes;
        private readonly IControlComponentHolder _userMode;
    
        public RankItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            rootNode, contentManager)
        {
            // Nodes looked up with FindByIdAndVerify are required by this layout. The list button
            // and the three component holders use plain FindById, and SetRankMarker treats the
            // marker holder as optional.
            _userItem = _rootNode.FindByIdAndVerify<ControlNode>("user_item");
            _nameText = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("name_text");
            _userPlaceText = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("user_place_text");
            _userPlaceSuffixText = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("user_place_suffix_text");
            _coinsText = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("coins_text");
            _creditsText = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("credits_text");
            _flagPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("flag_placeholder");
            _userFramePlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("user_frame_placeholder");
            ShowExpandedListBtn = _rootNode.FindById<ButtonNode>("list_button");
            _markersComponentHolder = _rootNode.FindById<IControlComponentHolder>("user_marker");
    
            _userActiveModes =
                _rootNode.FindById<IControlComponentHolder>("active_modes_switcher");
            _userMode = _rootNode.FindById<IControlComponentHolder>("user_mode");
        }
        
        /// <summary>
        /// Read from the placeholder's current bounding rect on each access, not cached.
        /// </summary>
        public override Size FrameSize => _userFramePlaceholder.BoundingRect.Size();
        public override AbstractButtonNode ShowExpandedListBtn { get; }
        public override ContainerNode FlagPlaceholder => _flagPlaceholder;
        public override ContainerNode UserFramePlaceholder => _userFramePlaceholder;

        public override void Fill(RankUser user)
        {
            // The base resets and reapplies the achievement badge before the fields below are
            // written.
            base.Fill(user);

            _nameText.SetText(user.Name);
            _coinsText.SetText(user.Coins.ToString());
            _creditsText.SetText(user.Credits.ToString());
            SetRank(user.Rank);
    
            // The mode state is shown only for an active BFF user ranked 1 to 3. For example, rank
            // 2 with CityMode 1 gives "mode_1", while rank 4 or rank 0 gives "off".
            if (user.IsBffActive && user.Rank > 0 && user.Rank <= 3)
            {
                _userMode.ToState($"mode_{user.CityMode}");
            }
            else
            {
                _userMode.ToState("off");
            }
        }
        
        public override void Show()
        {
            // Visibility is set before the state change so the "set" state is seen.
            Content.Visible = true;
            _userItem.ToState("set");
        }

        public override Task ShowAsync()
        {
            Content.Visible = true;
            return _userItem.ToStateAsync("set");
        }
        
        public override async Task HideAsync()
        {
            // Content stays visible until the "hide" state finishes, so the hide animation can
            // play before the node disappears.
            await _userItem.ToStateAsync("hide");
            Content.Visible = false;
        }

        public override void SetVisible(bool visible)
        {
            Content.Visible = visible;
        }
        
        public override void SetRank(int rank)
        {
            // A rank of zero or below clears both the number and its suffix. For example, rank 12
            // shows "12" followed by GetNumberSuffix(12).
            var rankText = rank > 0 ? rank.ToString() : string.Empty;
            _userPlaceText.SetText(rankText);
            var rankSuffixText = rank > 0 ? rank.GetNumberSuffix() : string.Empty;
            _userPlaceSuffixText.SetText(rankSuffixText);
            
            SetRankMarker(rank);
        }
        
        public override void SetMaxBffMode(int mode)
        {
            // The mode number becomes part of the state id; for example, 2 selects
            // "user_active_modes_2".
            _userActiveModes.ToState($"user_active_modes_{mode}");
        }
        
        public override void SetDescriptionType(RankDescriptionType type)
        {
            switch (type)
            {
                case RankDescriptionType.Default:
                    _userItem.ToState("default");
                    break;
                case RankDescriptionType.Set:
                    _userItem.ToState("set");
                    break;
                case RankDescriptionType.SetAnimated:
                    _userItem.ToState("set_anim");
                    break;
                case RankDescriptionType.Grey:
                    _userItem.ToState("grey");
                    break;
                default:
                    // Any enum value without a matching state is rejected with an AppException.
                    throw new AppException($"Invalid description type: {type}");
            }
        }
        
        public override void Reset(RankRewardsModel rankReward, bool showBffProgress)
        {
            base.Reset(rankReward, showBffProgress);

            // An empty slot shows no name, and its coins and credits show this place's reward
            // amounts rather than a user's totals.
            _nameText.SetText(string.Empty);
            _coinsText.SetText(rankReward.Coins.ToString());
            _creditsText.SetText(rankReward.Credits.ToString());
            
            // With BFF progress shown, the slot starts at "mode_0"; otherwise the mode control is
            // switched off.
            if (showBffProgress)
            {
                _userMode.ToState("mode_0");
            }
            else
            {
                HideBffProgress();
            }
        }
        
        private void HideBffProgress()
        {
            _userMode.ToState("off");
        }
        
        private void SetRankMarker(int rank)
        {
            if (_markersComponentHolder == null)
            {
                return;
            }

            // Ranks above 3 turn the marker off, and ranks 1 to 3 pick gold, silver or bronze. A
            // rank of 0 or below matches no case and leaves the marker in whatever state it had.
            if (rank > 3)
            {
                _markersComponentHolder.ToState("off");
            }

            switch (rank)
            {
                case 1:
                    _markersComponentHolder.ToState("gold");
                    break;
                case 2:
                    _markersComponentHolder.ToState("silver");
                    break;
                case 3:
                    _markersComponentHolder.ToState("bronze");
                    break;
            }
        }
    }
}
