/*
 * Drives a tournament round-summary scene built from a scene resource: it fills text nodes with
 * point and rank values, attaches supplied avatar, reward, background and sound views, and plays
 * the scene's animations by sending named events to state machines on its nodes.
 * InitializeComponents binds every node field by looking up ids under the root node, so the fields
 * are null until it runs. Callers configure the view through the chaining With* methods and then
 * drive it through the public async methods. The result panel runs Start then Finish, and the
 * place list runs ShowRanks, HideRankRewards and HideRanks. The sound view must be attached before
 * Finish is called, because Finish uses it without checking for null.
 */
using System.Threading.Tasks;

using Monosyne;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Tools;

using PackageAttributes;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Features;
using BB.Features.PlayerTournament.Common.ViewBuilding.Views;
using BB.Assets;



namespace BB.Bingo.RoomModules.PlayerTournament.RoundSummary.Views
{
    /// <summary>
    /// Tournament summary with rewarded player showcase.
    /// </summary>
    [SceneResource("external/features/tournament/bingo_module/item_summary_bingo_inflow", "place_win.object")]
    internal class PlayerTournamentBingoInflowSummaryAnimView : RoundSummaryPartialViewBase, IPlayerTournamentBingoInflowSummaryAnimView
    {
        #region --- Fields ---

        /// <summary>
        /// Assigned only by WithSoundsView and never checked for null before use, so
        /// FinishTournamentRewardsAnimationAsync needs WithSoundsView to have been called first.
        /// </summary>
        private ITournamentSoundsView _soundsView;

        #endregion

        #region --- View ---

        /// <summary>
        /// Exposes the main points text node, which holds the points total that Start and Finish
        /// write, so callers can position reward content against it.
        /// </summary>
        public AbstractNode PanelRewardPlaceholder => _value_txt;

        /// <summary>
        /// Taken from the photo placeholder's bounding rectangle. Callers can read it to build an
        /// avatar at the right size before passing it to WithUserAvatarView.
        /// </summary>
        public Size UserAvatarSize => _photo_ph.BoundingRect.Size();

        /// <summary>
        /// Only forwards the root node and content manager to the base class. No node field is
        /// usable here; they are filled later by InitializeComponents.
        /// </summary>
        public PlayerTournamentBingoInflowSummaryAnimView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(
            rootNode, contentManager
        )
        {
        }

        /// <summary>
        /// Sets up the "before" state of the result panel and plays its show animation. The main
        /// value text gets the points without this round's win and the outline gets the full total.
        /// For example, TotalPoints 1500 and WinPoints 300 put 1200 in value_txt and 1500 in
        /// value_txt_outline. The rank text gets the old Rank and its outline gets the new WinRank.
        /// </summary>
        public async Task StartTournamentRewardsAnimationAsync(TournamentSummaryModel model)
        {
            SetFormattedText(_value_txt, model.TotalPoints - model.WinPoints);
            SetFormattedText(_value_txt_outline, model.TotalPoints);
            SetFormattedText(_rank_txt, model.Rank);
            SetFormattedText(_rank_txt_outline, model.WinRank);

            //We only play no_rank if we are sure there is no rank related activity!
            if (model.ShowRank == false)
            {
                // Sent synchronously, without awaiting, so the panel is already in its no-rank
                // state when the show animation below starts.
                Result_pannel_NoRank();
            }

            // The returned task completes when the awaited show event task completes, so callers
            // can sequence Finish after it.
            await Result_pannel_Show_Async();
        }

        /// <summary>
        /// Moves the panel to its "after" values and plays reward, optional rank and hide
        /// animations in that order, each awaited before the next. For example, Rank 5 and WinRank
        /// 3 with ShowRank true plays the rank animation. Rank 3 and WinRank 3 skips it, and so
        /// does any case where ShowRank is false.
        /// </summary>
        public async Task FinishTournamentRewardsAnimationAsync(TournamentSummaryModel model)
        {
            // Overwrites the pre-win values written by Start. Value now shows the full total and
            // rank shows the new rank, matching what the outline texts already held.
            SetFormattedText(_value_txt, model.TotalPoints);
            SetFormattedText(_rank_txt, model.WinRank);            

            // Dereferences _soundsView directly, so WithSoundsView must have run before this call.
            _soundsView.PlaySound("tournament_summary_reward_lands");

            //play reward anim
            await Result_pannel_AnimReward_Async();

            //Play rank increase anim if we are sure of ranking action
            //If we have no rank to award, skip rank animation and hide panel
            if (model.ShowRank && model.Rank != model.WinRank)
            {
                _soundsView.PlaySound("tournament_summary_player_reward_increase");
                await Result_pannel_AnimRank_Async();
            }

            // Reached on every path, so the panel is hidden whether or not the rank animation
            // played.
            await Result_pannel_Hide_Async();
        }

        /// <summary>
        /// Adds the avatar as a plain child of the photo placeholder with no scaling, unlike the
        /// other With* methods. Returns this so configuration calls can be chained.
        /// </summary>
        public IPlayerTournamentBingoInflowSummaryAnimView WithUserAvatarView(IContentView avatarView)
        {
            _photo_ph.AddChild(avatarView);

            return this;
        }

        /// <summary>
        /// Takes two separate views because each placeholder needs its own node. The second goes
        /// into the colour-correction node item_ph_result_fade, so it can be shown with a different
        /// colour treatment from the first. Both are fitted with AddWithScaling.
        /// </summary>
        public IPlayerTournamentBingoInflowSummaryAnimView WithPanelRewardView(IContentView rewardView, IContentView rewardViewCopy)
        {
            _item_ph_result.AddWithScaling(rewardView);
            _item_ph_result_fade.AddWithScaling(rewardViewCopy);

            return this;
        }

        /// <summary>
        /// Scales the background into bg_ph inside the result panel. It returns this for chaining.
        /// </summary>
        public IPlayerTournamentBingoInflowSummaryAnimView WithPanelBackgroundView(IContentView panelBackgroundView)
        {
            _bg_ph.AddWithScaling(panelBackgroundView);

            return this;
        }

        /// <summary>
        /// Keeps the reference for the sound calls in Finish and registers it through the base
        /// class's AddOwnership. Returns this so the call can be chained.
        /// </summary>
        public IPlayerTournamentBingoInflowSummaryAnimView WithSoundsView(ITournamentSoundsView tournamentSoundsView)
        {
            _soundsView = tournamentSoundsView;
            AddOwnership(_soundsView);

            return this;
        }

        /// <summary>
        /// Sends "show" to the top-level place_win node and returns that event's task.
        /// </summary>
        public Task ShowFeatureAsync() => Place_win_Show_Async();

        /// <summary>
        /// Lays out up to four place slots from the given ranks and then plays the place_show
        /// animation. The array length picks a pre-built places_N layout state, and element i is
        /// drawn in slot i + 1. For example, ranks {2, 7} selects places_2, puts slot 1 in state
        /// place_2, and puts slot 2 in state other with the text "7th". An empty array skips all
        /// layout work but still sends place_show. Indices 3 and above all resolve to the fourth
        /// slot, so with more than four entries later ones overwrite earlier ones there.
        /// </summary>
        public Task ShowRanksAsync(long[] ranks)
        {
            var playersCount = ranks.Length;
            if (playersCount > 0)
            {
                //We use pre-made state containers in fsm to avoid input of calculated numbers
                _bingo_places_states.ToState($"places_{playersCount}");

                for (int i = 0; i < playersCount; i++)
                {
                    var rankPlaceNode = GetRankPlaceNode(i + 1);
                    // Looked up by id on each pass. This is the same node that
                    // InitializeComponents stores in the matching
                    // _mcPlaceN_place_nums_place_num_text field.
                    var placeNumberTextNode = rankPlaceNode.FindById<AbstractTextRendererNode>("place_num_text");

                    var rank = ranks[i];
                    //For now we limit ranks by 3rd and 4th+. For each 4th or lower rank text is overriden.
                    if (rank > 3)
                    {
                        rankPlaceNode.ToState("other");
                        placeNumberTextNode.SetText($"{rank}th");
                    }
                    else
                    {
                        // Ranks up to 3 map straight to the place_1..place_3 states, which carry
                        // their own visuals, and the text node is left untouched.
                        var rankStateName = $"place_{rank}";
                        rankPlaceNode.ToState(rankStateName);
                    }
                }
            }

            // Sent whether or not the array was empty.
            return Place_win_PlaceShow_Async();
        }

        /// <summary>
        /// Despite the name, sends the place_award event to place_win rather than a hide event.
        /// </summary>
        public Task HideRankRewardsAsync() => Place_win_PlaceAward_Async();

        /// <summary>
        /// Sends place_hide to place_win and returns that event's task.
        /// </summary>
        public Task HideRanksAsync() => Place_win_PlaceHide_Async();

        /// <summary>
        /// Shared by Start and Finish for every number on the result panel. It formats the value
        /// with the ToCommaSeparatedString extension before setting the text.
        /// </summary>
        private static void SetFormattedText(AbstractTextRendererNode textNode, long value)
        {
            textNode.SetText(value.ToCommaSeparatedString());
        }

        /// <summary>
        /// Maps 1, 2 and 3 to their own place_nums nodes. Every other value, including 0, negatives
        /// and anything above 4, falls to the fourth slot.
        /// </summary>
        private ControlNode GetRankPlaceNode(int place)
        {
            switch (place)
            {
                case 1: return _mcPlace1_place_nums;
                case 2: return _mcPlace2_place_nums;
                case 3: return _mcPlace3_place_nums;
                default: return _mcPlace4_place_nums;
            }
        }

        #endregion

        #region --- FSM ---

        /// <summary>
        /// Each pair below wraps one state-machine event. The plain version calls SendEvent on the
        /// node's state machine and returns at once. The _Async version goes through the base
        /// class's SendEventAsync and hands back its task, which the public methods await to
        /// sequence animations.
        /// </summary>
        private void Place_win_Default()
        {
            _place_win.StateMachine.SendEvent("default");
        }

        /// <summary>
        /// Async form of the "default" event on place_win.
        /// </summary>
        private Task Place_win_Default_Async()
        {
            return SendEventAsync(_place_win, "default");
        }

        private void Place_win_Show()
        {
            _place_win.StateMachine.SendEvent("show");
        }

        private Task Place_win_Show_Async()
        {
            return SendEventAsync(_place_win, "show");
        }

        private void Place_win_Static()
        {
            _place_win.StateMachine.SendEvent("static");
        }

        private Task Place_win_Static_Async()
        {
            return SendEventAsync(_place_win, "static");
        }

        private void Place_win_Hide()
        {
            _place_win.StateMachine.SendEvent("hide");
        }

        private Task Place_win_Hide_Async()
        {
            return SendEventAsync(_place_win, "hide");
        }

        private void Place_win_PlaceShow()
        {
            _place_win.StateMachine.SendEvent("place_show");
        }

        private Task Place_win_PlaceShow_Async()
        {
            return SendEventAsync(_place_win, "place_show");
        }

        private void Place_win_PlaceAward()
        {
            _place_win.StateMachine.SendEvent("place_award");
        }

        private Task Place_win_PlaceAward_Async()
        {
            return SendEventAsync(_place_win, "place_award");
        }

        private void Place_win_PlaceHide()
        {
            _place_win.StateMachine.SendEvent("place_hide");
        }

        private Task Place_win_PlaceHide_Async()
        {
            return SendEventAsync(_place_win, "place_hide");
        }

        /// <summary>
        /// The places_1..places_4 events are the same names ShowRanks builds from the array length,
        /// so adding a layout of another size needs a matching state in the scene.
        /// </summary>
        private void Bingo_places_states_Places1()
        {
            _bingo_places_states.StateMachine.SendEvent("places_1");
        }

        private Task Bingo_places_states_Places1_Async()
        {
            return SendEventAsync(_bingo_places_states, "places_1");
        }

        private void Bingo_places_states_Places2()
        {
            _bingo_places_states.StateMachine.SendEvent("places_2");
        }

        private Task Bingo_places_states_Places2_Async()
        {
            return SendEventAsync(_bingo_places_states, "places_2");
        }

        private void Bingo_places_states_Places3()
        {
            _bingo_places_states.StateMachine.SendEvent("places_3");
        }

        private Task Bingo_places_states_Places3_Async()
        {
            return SendEventAsync(_bingo_places_states, "places_3");
        }

        private void Bingo_places_states_Places4()
        {
            _bingo_places_states.StateMachine.SendEvent("places_4");
        }

        private Task Bingo_places_states_Places4_Async()
        {
            return SendEventAsync(_bingo_places_states, "places_4");
        }

        /// <summary>
        /// Each of the four place_nums nodes accepts the same four events: place_1, place_2,
        /// place_3 and other. ShowRanks picks among them by rank.
        /// </summary>
        private void McPlace1_place_nums_Place1()
        {
            _mcPlace1_place_nums.StateMachine.SendEvent("place_1");
        }

        private Task McPlace1_place_nums_Place1_Async()
        {
            return SendEventAsync(_mcPlace1_place_nums, "place_1");
        }

        private void McPlace1_place_nums_Place2()
        {
            _mcPlace1_place_nums.StateMachine.SendEvent("place_2");
        }

        private Task McPlace1_place_nums_Place2_Async()
        {
            return SendEventAsync(_mcPlace1_place_nums, "place_2");
        }

        private void McPlace1_place_nums_Place3()
        {
            _mcPlace1_place_nums.StateMachine.SendEvent("place_3");
        }

        private Task McPlace1_place_nums_Place3_Async()
        {
            return SendEventAsync(_mcPlace1_place_nums, "place_3");
        }

        private void McPlace1_place_nums_Other()
        {
            _mcPlace1_place_nums.StateMachine.SendEvent("other");
        }

        private Task McPlace1_place_nums_Other_Async()
        {
            return SendEventAsync(_mcPlace1_place_nums, "other");
        }

        private void McPlace2_place_nums_Place1()
        {
            _mcPlace2_place_nums.StateMachine.SendEvent("place_1");
        }

        private Task McPlace2_place_nums_Place1_Async()
        {
            return SendEventAsync(_mcPlace2_place_nums, "place_1");
        }

        private void McPlace2_place_nums_Place2()
        {
            _mcPlace2_place_nums.StateMachine.SendEvent("place_2");
        }

        private Task McPlace2_place_nums_Place2_Async()
        {
            return SendEventAsync(_mcPlace2_place_nums, "place_2");
        }

        private void McPlace2_place_nums_Place3()
        {
            _mcPlace2_place_nums.StateMachine.SendEvent("place_3");
        }

        private Task McPlace2_place_nums_Place3_Async()
        {
            return SendEventAsync(_mcPlace2_place_nums, "place_3");
        }

        private void McPlace2_place_nums_Other()
        {
            _mcPlace2_place_nums.StateMachine.SendEvent("other");
        }

        private Task McPlace2_place_nums_Other_Async()
        {
            return SendEventAsync(_mcPlace2_place_nums, "other");
        }

        private void McPlace3_place_nums_Place1()
        {
            _mcPlace3_place_nums.StateMachine.SendEvent("place_1");
        }

        private Task McPlace3_place_nums_Place1_Async()
        {
            return SendEventAsync(_mcPlace3_place_nums, "place_1");
        }

        private void McPlace3_place_nums_Place2()
        {
            _mcPlace3_place_nums.StateMachine.SendEvent("place_2");
        }

        private Task McPlace3_place_nums_Place2_Async()
        {
            return SendEventAsync(_mcPlace3_place_nums, "place_2");
        }

        private void McPlace3_place_nums_Place3()
        {
            _mcPlace3_place_nums.StateMachine.SendEvent("place_3");
        }

        private Task McPlace3_place_nums_Place3_Async()
        {
            return SendEventAsync(_mcPlace3_place_nums, "place_3");
        }

        private void McPlace3_place_nums_Other()
        {
            _mcPlace3_place_nums.StateMachine.SendEvent("other");
        }

        private Task McPlace3_place_nums_Other_Async()
        {
            return SendEventAsync(_mcPlace3_place_nums, "other");
        }

        private void McPlace4_place_nums_Place1()
        {
            _mcPlace4_place_nums.StateMachine.SendEvent("place_1");
        }

        private Task McPlace4_place_nums_Place1_Async()
        {
            return SendEventAsync(_mcPlace4_place_nums, "place_1");
        }

        private void McPlace4_place_nums_Place2()
        {
            _mcPlace4_place_nums.StateMachine.SendEvent("place_2");
        }

        private Task McPlace4_place_nums_Place2_Async()
        {
            return SendEventAsync(_mcPlace4_place_nums, "place_2");
        }

        private void McPlace4_place_nums_Place3()
        {
            _mcPlace4_place_nums.StateMachine.SendEvent("place_3");
        }

        private Task McPlace4_place_nums_Place3_Async()
        {
            return SendEventAsync(_mcPlace4_place_nums, "place_3");
        }

        private void McPlace4_place_nums_Other()
        {
            _mcPlace4_place_nums.StateMachine.SendEvent("other");
        }

        private Task McPlace4_place_nums_Other_Async()
        {
            return SendEventAsync(_mcPlace4_place_nums, "other");
        }

        /// <summary>
        /// Events for the collect/share button group under place_win. They cover its default state,
        /// a static show, and animated show and hide.
        /// </summary>
        private void Collect_share_Default()
        {
            _collect_share.StateMachine.SendEvent("default");
        }

        private Task Collect_share_Default_Async()
        {
            return SendEventAsync(_collect_share, "default");
        }

        private void Collect_share_BtnsShow()
        {
            _collect_share.StateMachine.SendEvent("btns_show");
        }

        private Task Collect_share_BtnsShow_Async()
        {
            return SendEventAsync(_collect_share, "btns_show");
        }

        private void Collect_share_BtnsAnimShow()
        {
            _collect_share.StateMachine.SendEvent("btns_anim_show");
        }

        private Task Collect_share_BtnsAnimShow_Async()
        {
            return SendEventAsync(_collect_share, "btns_anim_show");
        }

        private void Collect_share_BtnsAnimHide()
        {
            _collect_share.StateMachine.SendEvent("btns_anim_hide");
        }

        private Task Collect_share_BtnsAnimHide_Async()
        {
            return SendEventAsync(_collect_share, "btns_anim_hide");
        }

        /// <summary>
        /// Returns each button's state machine to "up". The collect-only and collect-share buttons
        /// are driven separately.
        /// </summary>
        private void Collect_only_btn_Up()
        {
            _collect_only_btn.StateMachine.SendEvent("up");
        }

        private Task Collect_only_btn_Up_Async()
        {
            return SendEventAsync(_collect_only_btn, "up");
        }

        private void Collect_share_btn_Up()
        {
            _collect_share_btn.StateMachine.SendEvent("up");
        }

        private Task Collect_share_btn_Up_Async()
        {
            return SendEventAsync(_collect_share_btn, "up");
        }

        /// <summary>
        /// The result_pannel node takes default, show, static, anim_reward, anim_rank, hide and
        /// no_rank. Start and Finish use show, no_rank, anim_reward, anim_rank and hide.
        /// </summary>
        private void Result_pannel_Default()
        {
            _result_pannel.StateMachine.SendEvent("default");
        }

        private Task Result_pannel_Default_Async()
        {
            return SendEventAsync(_result_pannel, "default");
        }

        private void Result_pannel_Show()
        {
            _result_pannel.StateMachine.SendEvent("show");
        }

        private Task Result_pannel_Show_Async()
        {
            return SendEventAsync(_result_pannel, "show");
        }

        private void Result_pannel_Static()
        {
            _result_pannel.StateMachine.SendEvent("static");
        }

        private Task Result_pannel_Static_Async()
        {
            return SendEventAsync(_result_pannel, "static");
        }

        private void Result_pannel_AnimReward()
        {
            _result_pannel.StateMachine.SendEvent("anim_reward");
        }

        private Task Result_pannel_AnimReward_Async()
        {
            return SendEventAsync(_result_pannel, "anim_reward");
        }

        private void Result_pannel_AnimRank()
        {
            _result_pannel.StateMachine.SendEvent("anim_rank");
        }

        private Task Result_pannel_AnimRank_Async()
        {
            return SendEventAsync(_result_pannel, "anim_rank");
        }

        private void Result_pannel_Hide()
        {
            _result_pannel.StateMachine.SendEvent("hide");
        }

        private Task Result_pannel_Hide_Async()
        {
            return SendEventAsync(_result_pannel, "hide");
        }

        /// <summary>
        /// The synchronous form used by Start, so that the state is set before the awaited show.
        /// </summary>
        private void Result_pannel_NoRank()
        {
            _result_pannel.StateMachine.SendEvent("no_rank");
        }

        private Task Result_pannel_NoRank_Async()
        {
            return SendEventAsync(_result_pannel, "no_rank");
        }

        /// <summary>
        /// rank_block sits inside result_pannel and holds the avatar placeholder and rank texts. It
        /// takes rank, no_rank and anim_rank events of its own.
        /// </summary>
        private void Rank_block_Rank()
        {
            _rank_block.StateMachine.SendEvent("rank");
        }

        private Task Rank_block_Rank_Async()
        {
            return SendEventAsync(_rank_block, "rank");
        }

        private void Rank_block_NoRank()
        {
            _rank_block.StateMachine.SendEvent("no_rank");
        }

        private Task Rank_block_NoRank_Async()
        {
            return SendEventAsync(_rank_block, "no_rank");
        }

        private void Rank_block_AnimRank()
        {
            _rank_block.StateMachine.SendEvent("anim_rank");
        }

        private Task Rank_block_AnimRank_Async()
        {
            return SendEventAsync(_rank_block, "anim_rank");
        }

        /// <summary>
        /// items_anim chooses how many item cards are laid out, from one to three, with a
        /// transition variant for the single-item case.
        /// </summary>
        private void Items_anim_Default()
        {
            _items_anim.StateMachine.SendEvent("default");
        }

        private Task Items_anim_Default_Async()
        {
            return SendEventAsync(_items_anim, "default");
        }

        private void Items_anim_OneItemShow()
        {
            _items_anim.StateMachine.SendEvent("one_item_show");
        }

        private Task Items_anim_OneItemShow_Async()
        {
            return SendEventAsync(_items_anim, "one_item_show");
        }

        private void Items_anim_OneItemShowWTransition()
        {
            _items_anim.StateMachine.SendEvent("one_item_show_w_transition");
        }

        private Task Items_anim_OneItemShowWTransition_Async()
        {
            return SendEventAsync(_items_anim, "one_item_show_w_transition");
        }

        private void Items_anim_TwoItemsShow()
        {
            _items_anim.StateMachine.SendEvent("two_items_show");
        }

        private Task Items_anim_TwoItemsShow_Async()
        {
            return SendEventAsync(_items_anim, "two_items_show");
        }

        private void Items_anim_ThreeItemsShow()
        {
            _items_anim.StateMachine.SendEvent("three_items_show");
        }

        private Task Items_anim_ThreeItemsShow_Async()
        {
            return SendEventAsync(_items_anim, "three_items_show");
        }

        /// <summary>
        /// Each item card, item_1, item_summarized, item_2 and item_3, has the same five states:
        /// normal, big, super, final and reset. These line up with its item_ph_normal, item_ph_big
        /// and item_ph_super placeholders.
        /// </summary>
        private void Item_1_Normal()
        {
            _item_1.StateMachine.SendEvent("normal");
        }

        private Task Item_1_Normal_Async()
        {
            return SendEventAsync(_item_1, "normal");
        }

        private void Item_1_Big()
        {
            _item_1.StateMachine.SendEvent("big");
        }

        private Task Item_1_Big_Async()
        {
            return SendEventAsync(_item_1, "big");
        }

        private void Item_1_Super()
        {
            _item_1.StateMachine.SendEvent("super");
        }

        private Task Item_1_Super_Async()
        {
            return SendEventAsync(_item_1, "super");
        }

        private void Item_1_Final()
        {
            _item_1.StateMachine.SendEvent("final");
        }

        private Task Item_1_Final_Async()
        {
            return SendEventAsync(_item_1, "final");
        }

        private void Item_1_Reset()
        {
            _item_1.StateMachine.SendEvent("reset");
        }

        private Task Item_1_Reset_Async()
        {
            return SendEventAsync(_item_1, "reset");
        }

        /// <summary>
        /// Same five events as item_1, sent to the summarized card.
        /// </summary>
        private void Item_summarized_Normal()
        {
            _item_summarized.StateMachine.SendEvent("normal");
        }

        private Task Item_summarized_Normal_Async()
        {
            return SendEventAsync(_item_summarized, "normal");
        }

        private void Item_summarized_Big()
        {
            _item_summarized.StateMachine.SendEvent("big");
        }

        private Task Item_summarized_Big_Async()
        {
            return SendEventAsync(_item_summarized, "big");
        }

        private void Item_summarized_Super()
        {
            _item_summarized.StateMachine.SendEvent("super");
        }

        private Task Item_summarized_Super_Async()
        {
            return SendEventAsync(_item_summarized, "super");
        }

        private void Item_summarized_Final()
        {
            _item_summarized.StateMachine.SendEvent("final");
        }

        private Task Item_summarized_Final_Async()
        {
            return SendEventAsync(_item_summarized, "final");
        }

        private void Item_summarized_Reset()
        {
            _item_summarized.StateMachine.SendEvent("reset");
        }

        private Task Item_summarized_Reset_Async()
        {
            return SendEventAsync(_item_summarized, "reset");
        }

        /// <summary>
        /// Same five events, sent to the second card.
        /// </summary>
        private void Item_2_Normal()
        {
            _item_2.StateMachine.SendEvent("normal");
        }

        private Task Item_2_Normal_Async()
        {
            return SendEventAsync(_item_2, "normal");
        }

        private void Item_2_Big()
        {
            _item_2.StateMachine.SendEvent("big");
        }

        private Task Item_2_Big_Async()
        {
            return SendEventAsync(_item_2, "big");
        }

        private void Item_2_Super()
        {
            _item_2.StateMachine.SendEvent("super");
        }

        private Task Item_2_Super_Async()
        {
            return SendEventAsync(_item_2, "super");
        }

        private void Item_2_Final()
        {
            _item_2.StateMachine.SendEvent("final");
        }

        private Task Item_2_Final_Async()
        {
            return SendEventAsync(_item_2, "final");
        }

        private void Item_2_Reset()
        {
            _item_2.StateMachine.SendEvent("reset");
        }

        private Task Item_2_Reset_Async()
        {
            return SendEventAsync(_item_2, "reset");
        }

        /// <summary>
        /// Same five events, sent to the third card.
        /// </summary>
        private void Item_3_Normal()
        {
            _item_3.StateMachine.SendEvent("normal");
        }

        private Task Item_3_Normal_Async()
        {
            return SendEventAsync(_item_3, "normal");
        }

        private void Item_3_Big()
        {
            _item_3.StateMachine.SendEvent("big");
        }

        private Task Item_3_Big_Async()
        {
            return SendEventAsync(_item_3, "big");
        }

        private void Item_3_Super()
        {
            _item_3.StateMachine.SendEvent("super");
        }

        private Task Item_3_Super_Async()
        {
            return SendEventAsync(_item_3, "super");
        }

        private void Item_3_Final()
        {
            _item_3.StateMachine.SendEvent("final");
        }

        private Task Item_3_Final_Async()
        {
            return SendEventAsync(_item_3, "final");
        }

        private void Item_3_Reset()
        {
            _item_3.StateMachine.SendEvent("reset");
        }

        private Task Item_3_Reset_Async()
        {
            return SendEventAsync(_item_3, "reset");
        }

        #endregion

        #region --- ContainerNode ---

        /// <summary>
        /// Every field in this region is assigned once in InitializeComponents from the scene tree
        /// and stays null before that.
        /// </summary>
        private ControlNode _place_win;
        private ControlNode _bingo_places_states;
        private ControlNode _collect_share;
        private ContainerNode _anounce_placeholder;
        private ContainerNode _start_placeholder;
        private ContainerNode _item_ph;
        private ContainerNode _mcPlace1;
        private ContainerNode _mcPlace2;
        private ContainerNode _mcPlace3;
        private ContainerNode _mcPlace4;
        private ButtonNode _collect_only_btn;
        private ButtonNode _collect_share_btn;
        /// <summary>
        /// Parent of bg_ph, item_ph_result, rank_block and both value text nodes, so its states
        /// move all of them together.
        /// </summary>
        private ControlNode _result_pannel;
        private ControlNode _items_anim;
        private ContainerNode _bg_ph;
        private ContainerNode _item_ph_result;
        private ControlNode _rank_block;
        /// <summary>
        /// Written by SetFormattedText in both Start and Finish.
        /// </summary>
        private TtfTextNode _value_txt;
        /// <summary>
        /// Colour-correction wrapper that receives the second reward view from WithPanelRewardView.
        /// </summary>
        private ColorCorrectionNode _item_ph_result_fade;
        private TtfTextNode2 _value_txt_outline;
        private ControlNode _item_1;
        private ControlNode _item_summarized;
        private ControlNode _item_2;
        private ControlNode _item_3;
        /// <summary>
        /// The four place_nums nodes returned by GetRankPlaceNode, which ShowRanks switches between
        /// states.
        /// </summary>
        private ControlNode _mcPlace1_place_nums;
        private ControlNode _mcPlace2_place_nums;
        private ControlNode _mcPlace3_place_nums;
        private ControlNode _mcPlace4_place_nums;
        /// <summary>
        /// Sound nodes found under each button by the shared id mc_sfxButtonSound.
        /// </summary>
        private SoundNode _collect_only_btn_mc_sfxButtonSound;
        private SoundNode _collect_share_btn_mc_sfxButtonSound;
        private ContainerNode _photo_ph;
        private TtfTextNode _name_txt;
        private TtfTextNode _rank_txt;
        private TtfTextNode2 _rank_txt_outline;
        /// <summary>
        /// Bound to the same nodes that ShowRanks looks up by id when it writes ranks of 4 and
        /// above.
        /// </summary>
        private BitmapTextNode _mcPlace1_place_nums_place_num_text;
        private BitmapTextNode _mcPlace2_place_nums_place_num_text;
        private BitmapTextNode _mcPlace3_place_nums_place_num_text;
        private BitmapTextNode _mcPlace4_place_nums_place_num_text;
        private ContainerNode _item_1_item_ph_normal;
        private ContainerNode _item_summarized_item_ph_normal;
        private ContainerNode _item_2_item_ph_normal;
        private ContainerNode _item_3_item_ph_normal;
        private TtfTextNode2 _item_1_item_value;
        private TtfTextNode2 _item_summarized_item_value;
        private TtfTextNode2 _item_2_item_value;
        private TtfTextNode2 _item_3_item_value;
        private ContainerNode _item_1_item_ph_big;
        private ContainerNode _item_summarized_item_ph_big;
        private ContainerNode _item_2_item_ph_big;
        private ContainerNode _item_3_item_ph_big;
        private ContainerNode _item_1_item_ph_super;
        private ContainerNode _item_summarized_item_ph_super;
        private ContainerNode _item_2_item_ph_super;
        private ContainerNode _item_3_item_ph_super;
        
        
        /// <summary>
        /// Lookups run top-down, with each parent found before anything searched inside it. For
        /// example, _item_ph must exist before _result_pannel, and _result_pannel before
        /// _value_txt. Reordering these lines would search inside a null node.
        /// </summary>
        protected override void InitializeComponents()
        {
            // The only lookup from _rootNode. Everything else is reached through place_win or its
            // descendants.
            _place_win = _rootNode.FindById<ControlNode>("place_win");
            _bingo_places_states = _place_win.FindById<ControlNode>("bingo_places_states");
            _collect_share = _place_win.FindById<ControlNode>("collect_share");
            _anounce_placeholder = _place_win.FindById<ContainerNode>("anounce_placeholder");
            _start_placeholder = _place_win.FindById<ContainerNode>("start_placeholder");
            _item_ph = _place_win.FindById<ContainerNode>("item_ph");
            _mcPlace1 = _bingo_places_states.FindById<ContainerNode>("mcPlace1");
            _mcPlace2 = _bingo_places_states.FindById<ContainerNode>("mcPlace2");
            _mcPlace3 = _bingo_places_states.FindById<ContainerNode>("mcPlace3");
            _mcPlace4 = _bingo_places_states.FindById<ContainerNode>("mcPlace4");
            _collect_only_btn = _collect_share.FindById<ButtonNode>("collect_only_btn");
            _collect_share_btn = _collect_share.FindById<ButtonNode>("collect_share_btn");
            _result_pannel = _item_ph.FindById<ControlNode>("result_pannel");
            _items_anim = _item_ph.FindById<ControlNode>("items_anim");
            _bg_ph = _result_pannel.FindById<ContainerNode>("bg_ph");
            _item_ph_result = _result_pannel.FindById<ContainerNode>("item_ph_result");
            _rank_block = _result_pannel.FindById<ControlNode>("rank_block");
            _value_txt = _result_pannel.FindById<TtfTextNode>("value_txt");
            _item_ph_result_fade = _result_pannel.FindById<ColorCorrectionNode>("item_ph_result_fade");
            _value_txt_outline = _result_pannel.FindById<TtfTextNode2>("value_txt_outline");
            _item_1 = _items_anim.FindById<ControlNode>("item_1");
            _item_summarized = _items_anim.FindById<ControlNode>("item_summarized");
            _item_2 = _items_anim.FindById<ControlNode>("item_2");
            _item_3 = _items_anim.FindById<ControlNode>("item_3");
            // All four slots use the id place_nums. Scoping each lookup to its own mcPlace
            // container is what tells them apart.
            _mcPlace1_place_nums = _mcPlace1.FindById<ControlNode>("place_nums");
            _mcPlace2_place_nums = _mcPlace2.FindById<ControlNode>("place_nums");
            _mcPlace3_place_nums = _mcPlace3.FindById<ControlNode>("place_nums");
            _mcPlace4_place_nums = _mcPlace4.FindById<ControlNode>("place_nums");
            _collect_only_btn_mc_sfxButtonSound = _collect_only_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _collect_share_btn_mc_sfxButtonSound = _collect_share_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _photo_ph = _rank_block.FindById<ContainerNode>("photo_ph");
            _name_txt = _rank_block.FindById<TtfTextNode>("name_txt");
            _rank_txt = _rank_block.FindById<TtfTextNode>("rank_txt");
            _rank_txt_outline = _rank_block.FindById<TtfTextNode2>("rank_txt_outline");
            // The same id, place_num_text, appears under each slot, and scoping to the slot's
            // place_nums node picks the right one.
            _mcPlace1_place_nums_place_num_text = _mcPlace1_place_nums.FindById<BitmapTextNode>("place_num_text");
            _mcPlace2_place_nums_place_num_text = _mcPlace2_place_nums.FindById<BitmapTextNode>("place_num_text");
            _mcPlace3_place_nums_place_num_text = _mcPlace3_place_nums.FindById<BitmapTextNode>("place_num_text");
            _mcPlace4_place_nums_place_num_text = _mcPlace4_place_nums.FindById<BitmapTextNode>("place_num_text");
            // The item_ph_* and item_value ids repeat across the four item cards, so each lookup
            // is scoped to its own card node.
            _item_1_item_ph_normal = _item_1.FindById<ContainerNode>("item_ph_normal");
            _item_summarized_item_ph_normal = _item_summarized.FindById<ContainerNode>("item_ph_normal");
            _item_2_item_ph_normal = _item_2.FindById<ContainerNode>("item_ph_normal");
            _item_3_item_ph_normal = _item_3.FindById<ContainerNode>("item_ph_normal");
            _item_1_item_value = _item_1.FindById<TtfTextNode2>("item_value");
            _item_summarized_item_value = _item_summarized.FindById<TtfTextNode2>("item_value");
            _item_2_item_value = _item_2.FindById<TtfTextNode2>("item_value");
            _item_3_item_value = _item_3.FindById<TtfTextNode2>("item_value");
            _item_1_item_ph_big = _item_1.FindById<ContainerNode>("item_ph_big");
            _item_summarized_item_ph_big = _item_summarized.FindById<ContainerNode>("item_ph_big");
            _item_2_item_ph_big = _item_2.FindById<ContainerNode>("item_ph_big");
            _item_3_item_ph_big = _item_3.FindById<ContainerNode>("item_ph_big");
            _item_1_item_ph_super = _item_1.FindById<ContainerNode>("item_ph_super");
            _item_summarized_item_ph_super = _item_summarized.FindById<ContainerNode>("item_ph_super");
            _item_2_item_ph_super = _item_2.FindById<ContainerNode>("item_ph_super");
            _item_3_item_ph_super = _item_3.FindById<ContainerNode>("item_ph_super");

            // Called after every field is assigned, so nothing the base method triggers sees an
            // unbound node.
            base.InitializeComponents();
        }
        
        #endregion
    }
}
