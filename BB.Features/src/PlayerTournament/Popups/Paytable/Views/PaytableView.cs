/*
 * A popup view for the tournament paytable, loaded from the named scene resource.
 * InitializeComponents looks up the scene nodes by id. The setter methods receive content
 * factories and place what they produce into fixed placeholders: three rule cards, three item
 * value slots, a line box, a logo and a custom button. SetItemValuePoints writes point values into
 * three bitmap text nodes, and HideItemValues moves the value block to its hide state. Events
 * posted by the animation dispatcher's state machine pick which sound to play.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Common.ViewBuilding.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Renderers;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.PlayerTournament.Popups.Paytable.Views
{
    [SceneResource("external/features/tournament/popups", "paytable.object")]
    internal class PaytableView : 
        Popup<Unit>, 
        IPaytableView,
        ITournamentLogoViewSetter,
        ITournamentPaytableCardsViewSetter,
        ITournamentPaytableLineboxViewSetter,
        ITournamentItemValueViewSetter,
        ITournamentButtonsViewSetter,
        ITournamentSoundsViewSetter
    {
        /// <summary>
        /// _soundsView is assigned only by SetSoundsViewFactory, but OnShowing and the event
        /// handler call it. That setter must therefore run before the popup is shown.
        /// </summary>
        private ITournamentSoundsView _soundsView;

        private ControlNode _back;
        private ControlNode _anim_items;
        private ButtonNode _ok_btn;
        private TtfTextNode _head_text;
        private MultilineTtfTextNode2 _txt_rules0;
        private ContainerNode _rules_ph;
        private MultilineTtfTextNode2 _txt_rules1;
        private ContainerNode _rules_ph1;
        private MultilineTtfTextNode2 _txt_rules2;
        private ContainerNode _rules_ph2;
        private ColorCorrectionNode _logo_ph;
        private ContainerNode _line_box;
        private BoundsLayoutElementNode _item_value_ph2;
        private BoundsLayoutElementNode _item_value_ph1;
        private BoundsLayoutElementNode _item_value_ph;
        private ControlNode _multiplayer_states;
        private TtfTextNode _tf_exclude;
        private ControlNode _anim_state_dispatcher;
        private ContainerNode _btn_ph;
        private ContainerNode _item_value_ph2_ph;
        private ContainerNode _item_value_ph1_ph;
        private ContainerNode _item_value_ph_ph;
        
        /// <summary>
        /// This holds every node with id "multiplayer" under multiplayer_states. Its order maps
        /// positions 0, 1 and 2 to Small, Medium and Large.
        /// </summary>
        private IReadOnlyCollection<BitmapTextNode> _multiplayer_states_multiplayer;

        /// <summary>
        /// _ok_btn is assigned only in InitializeComponents, so that lookup must already have
        /// happened before this body wires the close button. The back button is ignored, so the
        /// popup closes only through the ok button.
        /// </summary>
        public PaytableView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            HandleCloseButton(_ok_btn);
            IgnoreBackButton();
        }
        
        /// <summary>
        /// This takes the first three multiplayer nodes in collection order. ElementAt throws if
        /// fewer than three exist, and the indexer throws if any of the three keys is missing.
        /// </summary>
        public void SetItemValuePoints(IDictionary<TournamentItemValueType, int> itemValuePoints)
        {
            _multiplayer_states_multiplayer.ElementAt(0).SetText(itemValuePoints[TournamentItemValueType.Small].ToCommaSeparatedString());
            _multiplayer_states_multiplayer.ElementAt(1).SetText(itemValuePoints[TournamentItemValueType.Medium].ToCommaSeparatedString());
            _multiplayer_states_multiplayer.ElementAt(2).SetText(itemValuePoints[TournamentItemValueType.Large].ToCommaSeparatedString());
        }

        public void HideItemValues()
        {
            _multiplayer_states.ToState("hide");
        }

        /// <summary>
        /// The slot without a suffix gets Small, slot 1 gets Medium and slot 2 gets Large. Each
        /// view is scaled to fit its inner "ph" container.
        /// </summary>
        public void SetItemValueViewFactory(Func<TournamentItemValueType, IContentView> viewFactory)
        {
            _item_value_ph_ph.AddWithScaling(viewFactory(TournamentItemValueType.Small), StretchMode.Fit);
            _item_value_ph1_ph.AddWithScaling(viewFactory(TournamentItemValueType.Medium), StretchMode.Fit);
            _item_value_ph2_ph.AddWithScaling(viewFactory(TournamentItemValueType.Large), StretchMode.Fit);
        }

        /// <summary>
        /// The three rule placeholders take, in order, the bingo preview, the tournament info and
        /// the prize card.
        /// </summary>
        public void SetCardViewFactory(Func<TournamentPaytableCardType, IContentView> viewFactory)
        {
            _rules_ph.AddChild(viewFactory(TournamentPaytableCardType.BingoPreview));
            _rules_ph1.AddChild(viewFactory(TournamentPaytableCardType.TournamentInfo));
            _rules_ph2.AddChild(viewFactory(TournamentPaytableCardType.TournamentPrize));
        }

        public void SetLineboxViewFactory(Func<IContentView> viewFactory)
        {
            _line_box.AddChild(viewFactory());
        }

        public void SetLogoViewFactory(Func<IContentView> viewFactory)
        {
            _logo_ph.AddChild(viewFactory());
        }

        public void SetCustomButtonViewFactory(Func<TournamentButtonType, IContentView> viewFactory)
        {
            // The ok button's touchable area is set to the bounds of the inserted custom button's
            // content, so the hit area matches what is drawn.
            var button = viewFactory(TournamentButtonType.LetsBoogie);
            _ok_btn.TouchableArea = button.Content.BoundingRect;
            _btn_ph.AddChild(button);
        }

        public void SetSoundsViewFactory(Func<ITournamentSoundsView> viewFactory)
        {
            _soundsView = viewFactory();
            // The sounds view is handed to AddOwnership, so this popup holds it.
            AddOwnership(_soundsView);

            // Each call adds another subscription, so calling this setter twice would play two
            // sounds per event.
            _anim_state_dispatcher.StateMachine.EventPosted += StateMachineOnEventPosted;
        }

        protected override void OnShowing()
        {
            _soundsView.PlaySound("tournament_rules_intro");
        }

        /// <summary>
        /// Only events that carry a string parameter play a sound; all other events are ignored.
        /// For example, "step4" plays the values enter sound, while "step1", "step2" or "step3"
        /// play the rule enters sound.
        /// </summary>
        private void StateMachineOnEventPosted(Monosyne.Events.Event evt)
        {
            if (evt is Monosyne.Events.ParamEvent<string> parameterizedEvent)
            {
                _soundsView.PlaySound(parameterizedEvent.Param == "step4"
                    ? "tournament_rules_values_enter"
                    : "tournament_rules_rule_enters");
            }
        }

        /// <summary>
        /// Each helper below sends one named event to a node's state machine, in a plain version
        /// and in an awaitable version that uses SendEventAsync.
        /// </summary>
        private void Ok_btn_Up()
        {
            _ok_btn.StateMachine.SendEvent("up");
        }
        
        private Task Ok_btn_Up_Async()
        {
            return SendEventAsync(_ok_btn, "up");
        }

        private void Multiplayer_states_Default()
        {
            _multiplayer_states.StateMachine.SendEvent("default");
        }
        
        private Task Multiplayer_states_Default_Async()
        {
            return SendEventAsync(_multiplayer_states, "default");
        }

        private void Multiplayer_states_Hide()
        {
            _multiplayer_states.StateMachine.SendEvent("hide");
        }
        
        private Task Multiplayer_states_Hide_Async()
        {
            return SendEventAsync(_multiplayer_states, "hide");
        }

        private void Anim_state_dispatcher_Default()
        {
            _anim_state_dispatcher.StateMachine.SendEvent("default");
        }
        
        private Task Anim_state_dispatcher_Default_Async()
        {
            return SendEventAsync(_anim_state_dispatcher, "default");
        }

        private void Anim_state_dispatcher_Step1()
        {
            _anim_state_dispatcher.StateMachine.SendEvent("step1");
        }
        
        private Task Anim_state_dispatcher_Step1_Async()
        {
            return SendEventAsync(_anim_state_dispatcher, "step1");
        }

        private void Anim_state_dispatcher_Step2()
        {
            _anim_state_dispatcher.StateMachine.SendEvent("step2");
        }
        
        private Task Anim_state_dispatcher_Step2_Async()
        {
            return SendEventAsync(_anim_state_dispatcher, "step2");
        }

        private void Anim_state_dispatcher_Step3()
        {
            _anim_state_dispatcher.StateMachine.SendEvent("step3");
        }
        
        private Task Anim_state_dispatcher_Step3_Async()
        {
            return SendEventAsync(_anim_state_dispatcher, "step3");
        }

        private void Anim_state_dispatcher_Step4()
        {
            _anim_state_dispatcher.StateMachine.SendEvent("step4");
        }
        
        private Task Anim_state_dispatcher_Step4_Async()
        {
            return SendEventAsync(_anim_state_dispatcher, "step4");
        }

        /// <summary>
        /// Most nodes are looked up under anim_items, but btn_ph is looked up inside ok_btn. The
        /// three "ph" containers share one id, so each is looked up inside its own item value
        /// element to tell them apart. base.InitializeComponents runs after all fields are
        /// assigned.
        /// </summary>
        protected override void InitializeComponents()
        {
            _back = _rootNode.FindById<ControlNode>("back");
            _anim_items = _rootNode.FindById<ControlNode>("anim_items");
            _ok_btn = _anim_items.FindById<ButtonNode>("ok_btn");
            _head_text = _anim_items.FindById<TtfTextNode>("head_text");
            _txt_rules0 = _anim_items.FindById<MultilineTtfTextNode2>("txt_rules0");
            _rules_ph = _anim_items.FindById<ContainerNode>("rules_ph");
            _txt_rules1 = _anim_items.FindById<MultilineTtfTextNode2>("txt_rules1");
            _rules_ph1 = _anim_items.FindById<ContainerNode>("rules_ph1");
            _txt_rules2 = _anim_items.FindById<MultilineTtfTextNode2>("txt_rules2");
            _rules_ph2 = _anim_items.FindById<ContainerNode>("rules_ph2");
            _logo_ph = _anim_items.FindById<ColorCorrectionNode>("logo_ph");
            _line_box = _anim_items.FindById<ContainerNode>("line_box");
            _item_value_ph2 = _anim_items.FindById<BoundsLayoutElementNode>("item_value_ph2");
            _item_value_ph1 = _anim_items.FindById<BoundsLayoutElementNode>("item_value_ph1");
            _item_value_ph = _anim_items.FindById<BoundsLayoutElementNode>("item_value_ph");
            _multiplayer_states = _anim_items.FindById<ControlNode>("multiplayer_states");
            _tf_exclude = _anim_items.FindById<TtfTextNode>("tf_exclude");
            _anim_state_dispatcher = _anim_items.FindById<ControlNode>("anim_state_dispatcher");
            _btn_ph = _ok_btn.FindById<ContainerNode>("btn_ph");
            _item_value_ph2_ph = _item_value_ph2.FindById<ContainerNode>("ph");
            _item_value_ph1_ph = _item_value_ph1.FindById<ContainerNode>("ph");
            _item_value_ph_ph = _item_value_ph.FindById<ContainerNode>("ph");
            // FindAllById returns every match rather than one node, and SetItemValuePoints indexes
            // into that collection by position.
            _multiplayer_states_multiplayer = _multiplayer_states.FindAllById<BitmapTextNode>("multiplayer");
            base.InitializeComponents();
        }
    }
}
