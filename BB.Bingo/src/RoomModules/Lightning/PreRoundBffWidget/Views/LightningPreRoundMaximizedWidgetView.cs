/*
 * Displays the maximized Lightning popup: four jackpot rows (mini, minor, major and grand), an
 * increment-promo badge with its timer text, and a promo timer placeholder. The constructor
 * resolves every node once and keys the per-row nodes by jackpot type, so later updates are plain
 * dictionary lookups. Callers drive the view in three ways: they push jackpot values and states,
 * switch the badge between default and show_promo, and await ShowAsync or HideAsync, which play
 * the unwrap and wrap states on roll_btn. ShowPromoStateDurationMs exposes the length of the
 * show_promo state so a caller can time around it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using BB.MonosyneExt;
using BB.Utils;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.Lightning.PreRoundBffWidget.Views {
    internal class LightningPreRoundMaximizedWidgetView : Popup<Unit>, ILightningPreRoundMaximizedWidgetView {
        #region Fields

        /// <summary>
        /// Each dictionary holds only the four jackpot types filled in by the constructor; indexing
        /// with any other type throws KeyNotFoundException.
        /// </summary>
        private readonly IReadOnlyDictionary<LightningJackpotType, ControlNode>             _jackpotNodes;
        private readonly IReadOnlyDictionary<LightningJackpotType, IControlComponentHolder> _jackpotStates;
        private readonly IReadOnlyDictionary<LightningJackpotType, AbstractTextRendererNode> _jackpotTextNodes;
        private readonly IReadOnlyDictionary<LightningJackpotType, AbstractTextRendererNode> _jackpotOldTextNodes;
        private readonly IControlComponentHolder                                            _incrementPromoStates;
        private readonly IControlComponentHolder                                            _popupStates;
        private readonly AbstractTextRendererNode                                           _incrementPromoTimerTextNode;
        private readonly ContainerNode                                                      _promoPlaceholder;

        #endregion


        #region Properties

        /// <summary>
        /// Read once in the constructor from the badge's show_promo state; the controller adds it
        /// to the increment promo interval.
        /// </summary>
        public float ShowPromoStateDurationMs { get; }

        #endregion

        #region Constructor

        public LightningPreRoundMaximizedWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
            var miniNode = rootNode.FindByIdAndVerify<ControlNode>("mini");
            var minorNode = rootNode.FindByIdAndVerify<ControlNode>("minor");
            var majorNode = rootNode.FindByIdAndVerify<ControlNode>("major");
            var grandNode = rootNode.FindByIdAndVerify<ControlNode>("grand");

            _jackpotNodes = new Dictionary<LightningJackpotType, ControlNode> {
                                                                                  [LightningJackpotType.Mini]  = miniNode,
                                                                                  [LightningJackpotType.Minor] = minorNode,
                                                                                  [LightningJackpotType.Major] = majorNode,
                                                                                  [LightningJackpotType.Grand] = grandNode
                                                                              };

            // Each row's value holder switches between its regular and promo displays in
            // UpdateBadgeContent.
            _jackpotStates = new Dictionary<LightningJackpotType, IControlComponentHolder> {
                                                                                               [LightningJackpotType.Mini]  = miniNode.FindByIdAndVerify<IControlComponentHolder>("value"),
                                                                                               [LightningJackpotType.Minor] = minorNode.FindByIdAndVerify<IControlComponentHolder>("value"),
                                                                                               [LightningJackpotType.Major] = majorNode.FindByIdAndVerify<IControlComponentHolder>("value"),
                                                                                               [LightningJackpotType.Grand] = grandNode.FindByIdAndVerify<IControlComponentHolder>("value")
                                                                                           };

            _jackpotTextNodes = new Dictionary<LightningJackpotType, AbstractTextRendererNode> {
                                                                                                   [LightningJackpotType.Mini]  = miniNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_mini"),
                                                                                                   [LightningJackpotType.Minor] = minorNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_minor"),
                                                                                                   [LightningJackpotType.Major] = majorNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_major"),
                                                                                                   [LightningJackpotType.Grand] = grandNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_grand")
                                                                                               };

            // During a double jackpot promo, the old text nodes show the undoubled value next to
            // the doubled one.
            _jackpotOldTextNodes = new Dictionary<LightningJackpotType, AbstractTextRendererNode> {
                                                                                                      [LightningJackpotType.Mini]  = miniNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_mini_old"),
                                                                                                      [LightningJackpotType.Minor] = minorNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_minor_old"),
                                                                                                      [LightningJackpotType.Major] = majorNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_major_old"),
                                                                                                      [LightningJackpotType.Grand] = grandNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_grand_old")
                                                                                                  };

            _incrementPromoStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("badge_content");
            _incrementPromoTimerTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("promo_increment_time_tf");
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("roll_btn");

            _promoPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("promotimer_ph");

            ShowPromoStateDurationMs = _incrementPromoStates.FindStateDuration("show_promo");

            HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Texts are set first; then each row's node moves to the state matching jackpot.State,
        /// unless it is already there.
        /// </summary>
        public void UpdateBadgeContent(IReadOnlyList<LightningJackpotModel> jackpots, bool isDoublePromoActive) {
            foreach (var jackpot in jackpots) {
                if (isDoublePromoActive) {
                    // With the promo on, the main text shows PromoValue and the old text shows
                    // Value. With it off, only the main text is rewritten, so the old text keeps
                    // whatever it last held.
                    _jackpotTextNodes[jackpot.Type].ChangeText(jackpot.PromoValue.ToCommaSeparatedString());
                    _jackpotOldTextNodes[jackpot.Type].ChangeText(jackpot.Value.ToCommaSeparatedString());
                    _jackpotStates[jackpot.Type].ToState("promo");
                } else {
                    _jackpotTextNodes[jackpot.Type].ChangeText(jackpot.Value.ToCommaSeparatedString());
                    _jackpotStates[jackpot.Type].ToState("regular");
                }

                var node = _jackpotNodes[jackpot.Type];

                // Skipping rows already in the target state avoids replaying their transitions on
                // every refresh. For example, a Locked jackpot whose node has lock active is left
                // alone, while an Enabled jackpot on that node moves to activated.
                if (IsJackpotInState(node, jackpot.State))
                    continue;

                switch (jackpot.State) {
                    case LightningJackpotState.Disabled:
                        node.ToState("disabled");
                        break;

                    case LightningJackpotState.Locked:
                        node.ToState("lock");
                        break;

                    case LightningJackpotState.Enabled:
                        node.ToState("activated");
                        break;

                    default:
                        // Any state other than the three handled ones throws, after that row's
                        // texts and value state have already changed.
                        throw new ArgumentOutOfRangeException(nameof(jackpot.State), jackpot.State, "Not supported LightningJackpotState");
                }
            }
        }

        public void ShowIncrementPromo() {
            _incrementPromoStates.ToState("show_promo");
        }

        public void HideIncrementPromo() {
            _incrementPromoStates.ToState("default");
        }

        public void SetPromoTimerText(string text) {
            _incrementPromoTimerTextNode.ChangeText(text);
        }
        
        /// <summary>
        /// Each call builds a new PromoTimerComponent around the promo node found in Content. When
        /// no such node exists, the method returns false with a null view.
        /// </summary>
        public bool TryGetPromoTimerView(out IPromoTimerView view) {
            var node = this.Content.FindById<ContainerNode>("promo");
            
            if (node != null) {
                view = new PromoTimerComponent(node);
                return true;
            }

            view = null;
            return false;
        }
        
        /// <summary>
        /// Returns the placeholder resolved in the constructor, and reports whether that lookup
        /// produced a node.
        /// </summary>
        public bool TryGetPromoTimerHolder(out ContainerNode holder) {
            holder = _promoPlaceholder;
            return holder != null;
        }

        /// <summary>
        /// Showing and hiding the popup are the unwrap and wrap states of roll_btn; the returned
        /// task is the one from ToStateAsync.
        /// </summary>
        public System.Threading.Tasks.Task ShowAsync() {
            return _popupStates.ToStateAsync("unwrap");
        }

        public System.Threading.Tasks.Task HideAsync() {
            return _popupStates.ToStateAsync("wrap");
        }

        /// <summary>
        /// For disabled and enabled, either of two ids counts as a match, so a node in disable or
        /// activate already matches. Locked matches only lock.
        /// </summary>
        private static bool IsJackpotInState(ControlNode node, LightningJackpotState state) {
            switch (state) {
                case LightningJackpotState.Disabled:
                    return node.StateMachine.GetActiveStates().Any(s => s.Id.In("disable", "disabled"));

                case LightningJackpotState.Locked:
                    return node.StateMachine.GetActiveStates().Any(s => s.Id.In("lock"));

                case LightningJackpotState.Enabled:
                    return node.StateMachine.GetActiveStates().Any(s => s.Id.In("activate", "activated"));

                default:
                    throw new ArgumentOutOfRangeException(nameof(state), state, "Not supported LightningJackpotState");
            }
        }

        #endregion
    }
}
