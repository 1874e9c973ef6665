/*
 * Plays the tournament round-summary reward animation. ShowWinAnimationAsync fills the point and
 * rank texts and attaches each reward model and view to one of three item slots. It then drives
 * the items_anim node to a state chosen from the item count, optionally plays the rank animation
 * on the result panel, hides the panel and detaches the items. Sound cues run as a separate timed
 * action sequence that starts alongside the visual animation and is not awaited. The fluent With*
 * setup calls come before playback; WithSoundsView matters most, because every queued sound action
 * dereferences the sounds view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Features.PlayerTournament.Common.ViewBuilding.Views;
using BB.Features.PlayerTournament.Communication.Model;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundSummary.Views
{
    /// <summary>
    /// Scene-backed view whose node fields come from the item_summary scene. It is configured
    /// through the fluent With* methods and then played once per summary through
    /// ShowWinAnimationAsync.
    /// </summary>
    [SceneResource("external/features/tournament/bingo_module/item_summary", "item_summary.object")]
    class PlayerTournamentSummaryAnimView: RoundSummaryPartialViewBase, IPlayerTournamentSummaryAnimView
    {
        /// <summary>
        /// These delays are passed to EmptyIntervalAction in PlaySounds. Each WhenMultiRewards
        /// constant replaces its single-reward counterpart when more than one item is shown.
        /// </summary>
        private const int StartSoundDelay = 200;
        private const int DelayBetweenRewards = 100;
        private const int DelayBeforeSparklingWhenMultiRewards = 800;
        private const int DelayBeforeSparkling = 400;
        private const int DelayBeforeLandingWhenMultiRewards = 1600;
        private const int DelayBeforeLanding = 800;
        private const int DelayBeforeRankChange = 700;
        
        /// <summary>
        /// Wrappers for slots _item_1, _item_2 and _item_3, indexed by reward position in
        /// model.Items. _item_summarized has no wrapper here; it gets content only through
        /// WithDefaultRewardView and the WinPoints text.
        /// </summary>
        private readonly IPlayerTournamentItemIconComponent[] _items;

        /// <summary>
        /// Stays null until WithSoundsView is called. The sound actions use the null-forgiving
        /// operator, so if the call is missing, a NullReferenceException is thrown when the first
        /// sound action runs.
        /// </summary>
        private ITournamentSoundsView? _soundsView;
        
        #region initialized from file
        /// <summary>
        /// Filled by InitializeComponents. Names follow the node path, so _item_2_item_ph_big is
        /// the item_ph_big node inside item_2.
        /// </summary>
        private ControlNode _result_pannel;
        private ControlNode _items_anim;
        private ContainerNode _bg_ph;
        private ContainerNode _item_ph_result;
        private ControlNode _rank_block;
        private TtfTextNode _value_txt;
        private ColorCorrectionNode _item_ph_result_fade;
        private TtfTextNode2 _value_txt_outline;
        private ControlNode _item_1;
        private ControlNode _item_summarized;
        private ControlNode _item_2;
        private ControlNode _item_3;
        private ContainerNode _photo_ph;
        private TtfTextNode _name_txt;
        private TtfTextNode _rank_txt;
        private TtfTextNode2 _rank_txt_outline;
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
        private ContainerNode _item_1_item_ph_mega;
        private ContainerNode _item_summarized_item_ph_mega;
        private ContainerNode _item_2_item_ph_mega;
        private ContainerNode _item_3_item_ph_mega;
        #endregion
        
        /// <summary>
        /// Wraps the three slot nodes, in order, with the supplied factory. It reads _item_1 to
        /// _item_3, so those fields must already hold their nodes when this body runs.
        /// </summary>
        public PlayerTournamentSummaryAnimView(
            Func<ControlNode, IPlayerTournamentItemIconComponent> playerTournamentItemIconComponentFunc, 
            ContainerNode rootNode,
            Monosyne.Content.IHierarchicContentManager contentManager): base(rootNode, contentManager)
        {
            _items = new[]
            {
                playerTournamentItemIconComponentFunc(_item_1),
                playerTournamentItemIconComponentFunc(_item_2),
                playerTournamentItemIconComponentFunc(_item_3)
            };
        }
        
        /// <summary>
        /// Runs one full summary: set texts, attach items, animate, show the rank change, hide,
        /// detach. Items and rewardViews are paired by position, and the shorter sequence decides
        /// how many slots are filled. Zero items or more than three make GetAnimationState throw
        /// ArgumentException after the texts are set and the items attached.
        /// </summary>
        public async Task ShowWinAnimationAsync(TournamentSummaryModel model, IReadOnlyList<IContentView> rewardViews, CancellationToken token)
        {
            // _value_txt starts at the pre-round total and _value_txt_outline shows the new total.
            // For example, with TotalPoints 1500 and WinPoints 300, _value_txt shows 1200 until
            // the items animation ends and then switches to 1500.
            SetFormattedText(_item_summarized_item_value, model.WinPoints);
            SetFormattedText(_value_txt, model.TotalPoints - model.WinPoints);
            SetFormattedText(_value_txt_outline, model.TotalPoints);
            SetFormattedText(_rank_txt, model.Rank);
            SetFormattedText(_rank_txt_outline, model.WinRank);
            // Each pair (model item, reward view) goes into the slot with the same index. A fourth
            // pair would index past the three-element _items array and throw
            // IndexOutOfRangeException before GetAnimationState is reached.
            PrepareCollectionPair(
                model.Items,
                rewardViews,
                (index, m, v) => { _items[index].AddItem(m, v); });

            // This is sent before the items animation so the panel is already in its rank-less
            // state when it appears.
            if (!model.ShowRank)
            {
                Result_pannel_NoRank();
            }
            string animationState = GetAnimationState(model.Items);
            // The rank animation and its sound are used only when ranks are shown and the rank
            // actually changed. For example, Rank 12 with WinRank 9 gives true, and Rank 9 with
            // WinRank 9 gives false.
            bool needShowRankAnim = model.ShowRank && !(model.Rank == model.WinRank);
            // The sound sequence is started, not awaited, so its timings run in parallel with the
            // items_anim state change on the next line.
            PlaySounds(model.Items, needShowRankAnim);
            // GetAnimationState returns one of the items_anim event names, so this plays the same
            // transition as the matching Items_anim_*_Async helper.
            await _items_anim.ToStateAsync(animationState);
            // Once the reward has landed, the panel texts switch to their final values.
            SetFormattedText(_value_txt, model.TotalPoints);
            SetFormattedText(_rank_txt, model.WinRank);
            if (needShowRankAnim)
            {
                await Result_pannel_AnimRank_Async();
            }
            // The panel is hidden whether or not the rank animation ran.
            await Result_pannel_Hide_Async();
            // This mirrors the earlier attach with the same index pairing, so each slot releases
            // exactly what it was given.
            PrepareCollectionPair(
                model.Items,
                rewardViews,
                (index, m, v) => { _items[index].RemoveItem(m, v); });
        }
        
        /// <summary>
        /// Builds a single Sequence of delays and sound calls whose timing follows the visual
        /// animation. For one item without a rank change: 200, enters, 400, sparkles, 800, lands,
        /// which puts lands 1400 units after start. Three items: 200, enters, 100, enters, 100,
        /// enters, 800, sparkles, 1600, lands, which is 2800 units.
        /// </summary>
        private void PlaySounds(
            IReadOnlyCollection<PlayerTournamentProgressItemModel> items,
            bool needPlayChangeRankSound)
        {
            List<AbstractIntervalAction> actions = new List<AbstractIntervalAction>
            {
                new Monosyne.Actions.Interval.EmptyIntervalAction(StartSoundDelay)
            };
            
            // Each reward triggers one enters cue. The sound is stopped first so each cue starts
            // afresh instead of joining an instance that is still playing.
            for(int i = 0; i < items.Count; i++)
            {
                actions.Add(new FuncIntervalAction(() => 
                    {
                        _soundsView!.StopSound("tournament_summary_reward_enters");
                    }, true));
                
                actions.Add(new FuncIntervalAction(() => 
                    {
                        _soundsView!.PlaySound("tournament_summary_reward_enters");
                    }, true));
                // Delays go only between cues, so n items add (n - 1) * DelayBetweenRewards.
                if (i < items.Count - 1)
                {
                    actions.Add(new Monosyne.Actions.Interval.EmptyIntervalAction(DelayBetweenRewards));
                }
            }

            // Two or three items take the longer sparkle and landing delays.
            bool isMultiRewards = items.Count > 1;

            actions.Add(new Monosyne.Actions.Interval.EmptyIntervalAction(
                isMultiRewards ? DelayBeforeSparklingWhenMultiRewards : DelayBeforeSparkling));
            actions.Add(new FuncIntervalAction(() =>
                {
                    _soundsView!.PlaySound("tournament_summary_reward_sparkles");
                }, true));
            
            actions.Add(new Monosyne.Actions.Interval.EmptyIntervalAction(
                isMultiRewards ? DelayBeforeLandingWhenMultiRewards : DelayBeforeLanding));
            actions.Add(new FuncIntervalAction(() =>
                {
                    _soundsView!.PlaySound("tournament_summary_reward_lands");
                }, true));
            // This adds 700 more after the lands cue. For one item that puts the rank-increase
            // sound at 2100.
            if (needPlayChangeRankSound)
            {
                actions.Add(new Monosyne.Actions.Interval.EmptyIntervalAction(DelayBeforeRankChange));
                actions.Add(new FuncIntervalAction(() =>
                    {
                        _soundsView!.PlaySound("tournament_summary_player_reward_increase");
                    }, true));
            }
            // The returned task is discarded. The sequence runs on the content frame pulse, and
            // the caller does not wait for it or cancel it.
            new Monosyne.Actions.Sequence(actions).StartActionAsync(Content.GetFramePulse());
        }

        /// <summary>
        /// The avatar is added as a plain child without scaling. Callers can size it beforehand
        /// from UserAvatarSize.
        /// </summary>
        public IPlayerTournamentSummaryAnimView WithUserAvatarView(IContentView avatarView)
        {
            _photo_ph.AddChild(avatarView);
            return this;
        }
        
        /// <summary>
        /// Fills the summarized slot's normal placeholder and switches that slot to its normal
        /// state so the placeholder is visible.
        /// </summary>
        public IPlayerTournamentSummaryAnimView WithDefaultRewardView(IContentView rewardView)
        {
            _item_summarized_item_ph_normal.AddWithScaling(rewardView);
            Item_summarized_Normal();
            return this;
        }
        
        /// <summary>
        /// The panel reward and background views are scaled to their placeholders by
        /// AddWithScaling.
        /// </summary>
        public IPlayerTournamentSummaryAnimView WithPanelRewardView(IContentView rewardView)
        {
            _item_ph_result.AddWithScaling(rewardView);
            return this;
        }
        
        public IPlayerTournamentSummaryAnimView WithPanelBackgroundView(IContentView panelBackgroundView)
        {
            _bg_ph.AddWithScaling(panelBackgroundView);
            return this;
        }
        
        /// <summary>
        /// Stores the view for the sound actions and registers it with the base class through
        /// AddOwnership.
        /// </summary>
        public IPlayerTournamentSummaryAnimView WithSoundsView(ITournamentSoundsView tournamentSoundsView)
        {
            _soundsView = tournamentSoundsView;
            base.AddOwnership(_soundsView);
            return this;
        }

        /// <summary>
        /// Size of the photo placeholder's bounding rectangle, meant for preparing an avatar that
        /// fits WithUserAvatarView.
        /// </summary>
        public Size UserAvatarSize => _photo_ph.BoundingRect.Size();

        /// <summary>
        /// Maps the item count to an items_anim event name. The guarded case must stay above the
        /// bare case 1: a lone Score item gets the plain show, and any other lone item type gets
        /// the transition variant.
        /// </summary>
        private static string GetAnimationState(IReadOnlyCollection<PlayerTournamentProgressItemModel> items)
        {
            switch (items.Count)
            {
                case 1 when items.First().Type == PlayerTournamentItemType.Score:
                    return "one_item_show";
                case 1:
                    return "one_item_show_w_transition";
                case 2:
                    return "two_items_show";
                case 3:
                    return "three_items_show";
                // This covers zero items as well as four or more, since the scene has states only
                // for one to three items.
                default:
                    throw new ArgumentException("Too many rewards for current assets");
            }
        }
        
        /// <summary>
        /// Formats the number with the ToCommaSeparatedString extension before setting it on either
        /// kind of text node.
        /// </summary>
        private static void SetFormattedText(AbstractTextRendererNode textNode, long value)
        {
            textNode.SetText(value.ToCommaSeparatedString());
        }
        
        /// <summary>
        /// Walks both sequences in lockstep and passes a zero-based index with each pair. It stops
        /// at the end of the shorter sequence, and both enumerators are disposed by the using
        /// declarations.
        /// </summary>
        private static void PrepareCollectionPair<TFirstItem, TSecondItem>
            (IEnumerable<TFirstItem> firstItems, IEnumerable<TSecondItem> secondItems, 
            Action<int, TFirstItem, TSecondItem> action)
        {
            using IEnumerator<TFirstItem> firstItemsEnumerator = firstItems.GetEnumerator();
            using IEnumerator<TSecondItem> secondItemsEnumerator = secondItems.GetEnumerator();
            int i = 0;
            // The left operand is evaluated first, so when firstItems runs out, secondItems is not
            // advanced again.
            while (firstItemsEnumerator.MoveNext() && secondItemsEnumerator.MoveNext())
            {
                action.Invoke(i++, firstItemsEnumerator.Current, secondItemsEnumerator.Current);
            }
        }

        /// <summary>
        /// Each result_pannel event has a synchronous helper that just sends the event and an
        /// _Async helper that returns the task from the base SendEventAsync. ShowWinAnimationAsync
        /// uses the no_rank, anim_rank and hide events.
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
        
        private void Result_pannel_NoRank()
        {
            _result_pannel.StateMachine.SendEvent("no_rank");
        }
        
        private Task Result_pannel_NoRank_Async()
        {
            return SendEventAsync(_result_pannel, "no_rank");
        }
    
        
        /// <summary>
        /// Same pattern for the rank_block node inside the result panel, with the events rank,
        /// no_rank and anim_rank.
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
        /// Events on items_anim. Their names are the strings GetAnimationState returns, so a new
        /// state needs a matching case there.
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
        /// Per-slot events for item_1. The normal, big, super and mega states correspond to the
        /// item_ph_* placeholders found in InitializeComponents.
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
        
        private void Item_1_Mega()
        {
            _item_1.StateMachine.SendEvent("mega");
        }
        
        private Task Item_1_Mega_Async()
        {
            return SendEventAsync(_item_1, "mega");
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
        /// Same event set for the summarized slot. WithDefaultRewardView uses the normal event
        /// after filling item_ph_normal.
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
        
        private void Item_summarized_Mega()
        {
            _item_summarized.StateMachine.SendEvent("mega");
        }
        
        private Task Item_summarized_Mega_Async()
        {
            return SendEventAsync(_item_summarized, "mega");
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
        /// Same event set for item_2.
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
        
        private void Item_2_Mega()
        {
            _item_2.StateMachine.SendEvent("mega");
        }
        
        private Task Item_2_Mega_Async()
        {
            return SendEventAsync(_item_2, "mega");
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
        /// Same event set for item_3, the last slot that model.Items can fill.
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
        
        private void Item_3_Mega()
        {
            _item_3.StateMachine.SendEvent("mega");
        }
        
        private Task Item_3_Mega_Async()
        {
            return SendEventAsync(_item_3, "mega");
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

        /// <summary>
        /// Resolves every node by id under its parent. Parents must be found before their children,
        /// for example _result_pannel before _rank_block and _rank_block before _photo_ph. Because
        /// each search is scoped to one slot node, the same id item_ph_normal gives four different
        /// nodes.
        /// </summary>
        protected override void InitializeComponents()
        {
            // These two top-level nodes are searched under _rootNode; every later lookup hangs off
            // one of them.
            _result_pannel = _rootNode.FindById<ControlNode>("result_pannel");
            _items_anim = _rootNode.FindById<ControlNode>("items_anim");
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
            _photo_ph = _rank_block.FindById<ContainerNode>("photo_ph");
            _name_txt = _rank_block.FindById<TtfTextNode>("name_txt");
            _rank_txt = _rank_block.FindById<TtfTextNode>("rank_txt");
            _rank_txt_outline = _rank_block.FindById<TtfTextNode2>("rank_txt_outline");
            // The same child ids are looked up in each of the four slot nodes, and each result
            // goes into its own field.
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
            _item_1_item_ph_mega = _item_1.FindById<ContainerNode>("item_ph_mega");
            _item_summarized_item_ph_mega = _item_summarized.FindById<ContainerNode>("item_ph_mega");
            _item_2_item_ph_mega = _item_2.FindById<ContainerNode>("item_ph_mega");
            _item_3_item_ph_mega = _item_3.FindById<ContainerNode>("item_ph_mega");
            // The base initialization runs only after every field here is assigned.
            base.InitializeComponents();
        }
    }
}
