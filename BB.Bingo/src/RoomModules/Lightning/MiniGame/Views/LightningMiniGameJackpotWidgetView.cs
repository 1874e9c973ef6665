/*
 * Drives the jackpot widget of the Lightning mini game. The constructor resolves the progress-bar
 * note nodes and, for each of the four jackpot types, the current and old amount text nodes, the
 * jackpot node and its nested value node, and stores them in lookup tables keyed by
 * LightningJackpotType. Callers then push state in: FillProgressBarIndicators and
 * DeactivateProgressBarIndicator switch notes on and off by position, and ActivateJackpots writes
 * amounts and picks value and jackpot states from the models. GetProgressBarIndicatorNode hands
 * out a note node so other code can use it as a target. Every visible change is a named state
 * transition or a text update on the resolved nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
    internal class LightningMiniGameJackpotWidgetView : UiControl, ILightningMiniGameJackpotWidgetView
    {
        /// <summary>
        /// Notes in the order FindByIndexFormat returns them for the note_{0} pattern. The fill and
        /// deactivate methods index this list by position, while GetProgressBarIndicatorNode looks
        /// notes up by id, so both address the same note only when position i holds note_i.
        /// </summary>
        private readonly IReadOnlyList<IControlComponentHolder> _progressBarIndicatorHolders;
        private readonly IReadOnlyDictionary<LightningJackpotType, AbstractTextRendererNode> _jackpotTextNodes;
        /// <summary>
        /// Secondary amount text per jackpot. ActivateJackpots writes it only when double promo is
        /// active, and then it carries the regular amount next to the doubled one.
        /// </summary>
        private readonly IReadOnlyDictionary<LightningJackpotType, AbstractTextRendererNode> _jackpotOldTextNodes;
        private readonly IReadOnlyDictionary<LightningJackpotType, IControlComponentHolder> _jackpotNodes;
        /// <summary>
        /// The value child inside each jackpot node. Its promo or regular state is set separately
        /// from the jackpot node's own disabled, lock or activated state in _jackpotNodes.
        /// </summary>
        private readonly IReadOnlyDictionary<LightningJackpotType, IControlComponentHolder> _jackpotValueStates;

        public LightningMiniGameJackpotWidgetView([NotNull] ContainerNode rootNode, [NotNull] IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _progressBarIndicatorHolders = rootNode.FindByIndexFormat<IControlComponentHolder>("note_{0}").ToList();

            _jackpotTextNodes = new Dictionary<LightningJackpotType, AbstractTextRendererNode>
            {
                {LightningJackpotType.Mini, rootNode.FindById<AbstractTextRendererNode>("tf_mini")},
                {LightningJackpotType.Minor, rootNode.FindById<AbstractTextRendererNode>("tf_minor")},
                {LightningJackpotType.Major, rootNode.FindById<AbstractTextRendererNode>("tf_major")},
                {LightningJackpotType.Grand, rootNode.FindById<AbstractTextRendererNode>("tf_grand")}
            };
            _jackpotOldTextNodes = new Dictionary<LightningJackpotType, AbstractTextRendererNode>
            {
                {LightningJackpotType.Mini, rootNode.FindById<AbstractTextRendererNode>("tf_mini_old")},
                {LightningJackpotType.Minor, rootNode.FindById<AbstractTextRendererNode>("tf_minor_old")},
                {LightningJackpotType.Major, rootNode.FindById<AbstractTextRendererNode>("tf_major_old")},
                {LightningJackpotType.Grand, rootNode.FindById<AbstractTextRendererNode>("tf_grand_old")}
            };

            _jackpotNodes = new Dictionary<LightningJackpotType, IControlComponentHolder>
            {
                {LightningJackpotType.Mini, rootNode.FindById<IControlComponentHolder>("mini")},
                {LightningJackpotType.Minor, rootNode.FindById<IControlComponentHolder>("minor")},
                {LightningJackpotType.Major, rootNode.FindById<IControlComponentHolder>("major")},
                {LightningJackpotType.Grand, rootNode.FindById<IControlComponentHolder>("grand")}
            };


            // The mini, minor, major and grand nodes are resolved here a second time, as
            // ControlNode, so that their value child can be searched.
            _jackpotValueStates = new Dictionary<LightningJackpotType, IControlComponentHolder>
            {
                {LightningJackpotType.Mini, rootNode.FindById<ControlNode>("mini").FindById<IControlComponentHolder>("value")},
                {LightningJackpotType.Minor, rootNode.FindById<ControlNode>("minor").FindById<IControlComponentHolder>("value")},
                {LightningJackpotType.Major, rootNode.FindById<ControlNode>("major").FindById<IControlComponentHolder>("value")},
                {LightningJackpotType.Grand, rootNode.FindById<ControlNode>("grand").FindById<IControlComponentHolder>("value")}
            };
        }

        /// <summary>
        /// Walks every note so that stale on states are cleared. With eight notes and count 3,
        /// notes 0 to 2 go to on and notes 3 to 7 go to off. A count of 0 or below turns all notes
        /// off, and a count above the note count turns all of them on.
        /// </summary>
        public void FillProgressBarIndicators([ValueRange(0, 8)] int count)
        {
            for (int i = 0; i < _progressBarIndicatorHolders.Count; i++)
            {
                _progressBarIndicatorHolders[i]
                    .ToState(i < count ? "on" : "off");
            }
        }

        /// <summary>
        /// Applies each model's amount and state to its jackpot. Types absent from jackpots keep
        /// whatever states they had before.
        /// </summary>
        public void ActivateJackpots([NotNull] IReadOnlyList<LightningJackpotModel> jackpots, [NotNull] IReadOnlyList<LightningJackpotAmountModel> jackpotAmounts,
                                     bool isDoublePromoActive)
        {
            foreach (var jackpot in jackpots)
            {
                // First throws InvalidOperationException when jackpotAmounts has no entry for this
                // type, so every jackpot passed in needs a matching amount model.
                LightningJackpotAmountModel jackpotAmountModel = jackpotAmounts.First(a => a.JackpotType == jackpot.Type);

                // In promo the main text gets DoublePromoAmount and the old text gets Amount. For
                // example, Amount 5000 with DoublePromoAmount 10000 puts the 10000 value in the
                // tf_ node and the 5000 value in the matching _old node.
                if (isDoublePromoActive)
                {
                    _jackpotTextNodes[jackpot.Type].ChangeText(jackpotAmountModel.DoublePromoAmount.ToCommaSeparatedString());
                    _jackpotOldTextNodes[jackpot.Type].ChangeText(jackpotAmountModel.Amount.ToCommaSeparatedString());
                    _jackpotValueStates[jackpot.Type].ToState("promo");
                }
                else
                {
                    // Outside promo only the main text is rewritten, and the old text node is not
                    // touched here.
                    _jackpotTextNodes[jackpot.Type].ChangeText(jackpotAmountModel.Amount.ToCommaSeparatedString());
                    _jackpotValueStates[jackpot.Type].ToState("regular");
                }

                // Maps the model state to a jackpot node state. A value outside Disabled, Locked
                // and Enabled throws, and jackpots earlier in the list stay already updated.
                switch (jackpot.State)
                {
                    case LightningJackpotState.Disabled:
                        _jackpotNodes[jackpot.Type].ToState("disabled");
                        break;
                    case LightningJackpotState.Locked:
                        _jackpotNodes[jackpot.Type].ToState("lock");
                        break;
                    case LightningJackpotState.Enabled:
                        _jackpotNodes[jackpot.Type].ToState("activated");
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(jackpot.State), jackpot.State, "Not supported LightningJackpotState");
                }
            }
        }

        /// <summary>
        /// Looks the note up by id on each call instead of using the cached list.
        /// </summary>
        public AbstractNode GetProgressBarIndicatorNode(int indicatorIndex)
        {
            return _rootNode.FindById<AbstractNode>($"note_{indicatorIndex}");
        }

        /// <summary>
        /// Indexes the cached list, so an index outside 0 to Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void DeactivateProgressBarIndicator(int indicatorIndex)
        {
            _progressBarIndicatorHolders[indicatorIndex].ToState("off");
        }
    }
}
