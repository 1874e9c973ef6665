/*
 * Binds the small featured-dock card scene named in the SceneResource attribute to a card template
 * component, and exposes that component's views, position and selected item through
 * ISmallCardView. The constructor builds the component from the same root node and forwards its
 * Clicked event as this view's own. InitializeComponents resolves named scene nodes top-down into
 * the fields, and the constructor reads _content from them to fix Size. The private helpers drive
 * the state machines of the background, shadow, ribbon, lock, star and play-button nodes with
 * named events, in blocking or Task-returning form.
 */
using BB.Assets;
using BB.Features.FeaturedDocks.Models;
using ContentSystem;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Tasks;
using PackageAttributes;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.FeaturedDocks.Views.Templates
{
    [SceneResource("builtin/hud/featured_menu", "card_template_small.object")]
    internal class SmallCardView : UiControl, ISmallCardView
    {
        /// <summary>
        /// Created in the constructor body from the factory, so it is still null whenever
        /// InitializeComponents runs during base construction; that method must not touch it.
        /// </summary>
        private readonly ICardTemplateComponent _cardTemplateComponent;

        /// <summary>
        /// Node fields are filled only by InitializeComponents and follow the scene hierarchy:
        /// content holds three layers, and the remaining nodes sit inside those layers or inside
        /// ribbons_container, locked, gain_stars and play_button.
        /// </summary>
        private ControlNode _content;
        private ControlNode _layer_0;
        private ControlNode _layer_1;
        private ControlNode _layer_2;
        private ControlNode _bg_color;
        private ControlNode _card_placeholder;
        private ControlNode _shadow;
        private ControlNode _ribbons_container;
        private ControlNode _stars_placeholder;
        private ControlNode _locked;
        private ControlNode _gain_stars;
        private ControlNode _events_cont;
        private ButtonNode _play_button;
        private BitmapTextNode2 _txt_title;
        private BitmapTextNode _txt_time;
        private SpriteNode _xp_icon;
        private BitmapTextNode _num_level;
        private MultilineBitmapTextNode _unlock_city;
        private SoundNode _mc_sfxButtonSound;

        /// <summary>
        /// Starts with an empty handler, so raising it never needs a null check even when nobody
        /// has subscribed.
        /// </summary>
        public event Action<Item> Clicked = _ => { };

        public SmallCardView(ContainerNode rootNode, Func<ContainerNode, ICardTemplateComponent> templateComponentFactory, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _cardTemplateComponent = templateComponentFactory.Invoke(rootNode);
            // The lambda reads Clicked each time it fires, so handlers added to this view after
            // construction still get the item the component reports.
            _cardTemplateComponent.Clicked += i => Clicked(i);

            // _content is assigned only in InitializeComponents, so that method must already have
            // run when this line executes, which before this body can only be during the base
            // constructor. Size is taken once here and does not follow later changes to the
            // content bounds.
            Size = _content.BoundingRect.Size();
        }

        /// <summary>
        /// The views come from the template component, not straight from this control's root node.
        /// </summary>
        public IReadOnlyList<AbstractNode> Views => _cardTemplateComponent.Views;
        public Size Size { get; }
        /// <summary>
        /// Constant for this class, marking it as the small template whatever item it shows.
        /// </summary>
        public CardInfo.Size TemplateSize => CardInfo.Size.Small;

        /// <summary>
        /// Virtual so a subclass can extend how an item is shown; here the component alone applies
        /// it.
        /// </summary>
        public virtual void SetItem(Item item)
        {
            _cardTemplateComponent.SetItem(item);
        }

        /// <summary>
        /// Placement goes through the component, which owns the views listed in Views.
        /// </summary>
        public void SetPosition(int x, int y)
        {
            _cardTemplateComponent.SetPosition(x, y);
        }

        protected override void OnDispose()
        {
            // The component is disposed before the base cleanup, the reverse of construction,
            // where the base ran first and the component was created afterwards.
            _cardTemplateComponent.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Each helper pair sends one named event to a node's state machine: the plain form sends
        /// it directly, and the _Async form goes through SendEventAsync and returns its Task so a
        /// caller can wait on it. These bg_color events choose among the card's background states.
        /// </summary>
        private void Bg_color_Default() { _bg_color.StateMachine.SendEvent("default"); }

        private Task Bg_color_Default_Async() { return SendEventAsync(_bg_color, "default"); }

        private void Bg_color_Classic() { _bg_color.StateMachine.SendEvent("classic"); }

        private Task Bg_color_Classic_Async() { return SendEventAsync(_bg_color, "classic"); }

        private void Bg_color_New() { _bg_color.StateMachine.SendEvent("new"); }

        private Task Bg_color_New_Async() { return SendEventAsync(_bg_color, "new"); }

        private void Bg_color_Closing() { _bg_color.StateMachine.SendEvent("closing"); }

        private Task Bg_color_Closing_Async() { return SendEventAsync(_bg_color, "closing"); }

        private void Bg_color_Orange() { _bg_color.StateMachine.SendEvent("orange"); }

        private Task Bg_color_Orange_Async() { return SendEventAsync(_bg_color, "orange"); }

        private void Bg_color_Red() { _bg_color.StateMachine.SendEvent("red"); }

        private Task Bg_color_Red_Async() { return SendEventAsync(_bg_color, "red"); }

        private void Bg_color_Elite() { _bg_color.StateMachine.SendEvent("elite"); }

        private Task Bg_color_Elite_Async() { return SendEventAsync(_bg_color, "elite"); }

        /// <summary>
        /// The shadow node takes only the events "hide" and "show" from these helpers.
        /// </summary>
        private void Shadow_Hide() { _shadow.StateMachine.SendEvent("hide"); }

        private Task Shadow_Hide_Async() { return SendEventAsync(_shadow, "hide"); }

        private void Shadow_Show() { _shadow.StateMachine.SendEvent("show"); }

        private Task Shadow_Show_Async() { return SendEventAsync(_shadow, "show"); }

        /// <summary>
        /// Ribbon helpers send the event for one ribbon style each, such as "high_roller_ribbon" or
        /// "mega_event_map_ribbon", to the container that also holds the title and time text.
        /// </summary>
        private void Ribbons_container_Default() { _ribbons_container.StateMachine.SendEvent("default"); }

        private Task Ribbons_container_Default_Async() { return SendEventAsync(_ribbons_container, "default"); }

        private void Ribbons_container_HighRollerRibbon() { _ribbons_container.StateMachine.SendEvent("high_roller_ribbon"); }

        private Task Ribbons_container_HighRollerRibbon_Async() { return SendEventAsync(_ribbons_container, "high_roller_ribbon"); }

        private void Ribbons_container_ClosingSoonRibbon() { _ribbons_container.StateMachine.SendEvent("closing_soon_ribbon"); }

        private Task Ribbons_container_ClosingSoonRibbon_Async() { return SendEventAsync(_ribbons_container, "closing_soon_ribbon"); }

        private void Ribbons_container_CardSaleRibbon() { _ribbons_container.StateMachine.SendEvent("card_sale_ribbon"); }

        private Task Ribbons_container_CardSaleRibbon_Async() { return SendEventAsync(_ribbons_container, "card_sale_ribbon"); }

        private void Ribbons_container_ClassicsRibbon() { _ribbons_container.StateMachine.SendEvent("classics_ribbon"); }

        private Task Ribbons_container_ClassicsRibbon_Async() { return SendEventAsync(_ribbons_container, "classics_ribbon"); }

        private void Ribbons_container_NewRibbon() { _ribbons_container.StateMachine.SendEvent("new_ribbon"); }

        private Task Ribbons_container_NewRibbon_Async() { return SendEventAsync(_ribbons_container, "new_ribbon"); }

        private void Ribbons_container_CommunityEventRibbon() { _ribbons_container.StateMachine.SendEvent("community_event_ribbon"); }

        private Task Ribbons_container_CommunityEventRibbon_Async() { return SendEventAsync(_ribbons_container, "community_event_ribbon"); }

        private void Ribbons_container_EliteRibbon() { _ribbons_container.StateMachine.SendEvent("elite_ribbon"); }

        private Task Ribbons_container_EliteRibbon_Async() { return SendEventAsync(_ribbons_container, "elite_ribbon"); }

        private void Ribbons_container_EventsCommonRibbon() { _ribbons_container.StateMachine.SendEvent("events_common_ribbon"); }

        private Task Ribbons_container_EventsCommonRibbon_Async() { return SendEventAsync(_ribbons_container, "events_common_ribbon"); }

        private void Ribbons_container_MegaEventLargeRibbon() { _ribbons_container.StateMachine.SendEvent("mega_event_large_ribbon"); }

        private Task Ribbons_container_MegaEventLargeRibbon_Async() { return SendEventAsync(_ribbons_container, "mega_event_large_ribbon"); }

        private void Ribbons_container_MegaEventMapRibbon() { _ribbons_container.StateMachine.SendEvent("mega_event_map_ribbon"); }

        private Task Ribbons_container_MegaEventMapRibbon_Async() { return SendEventAsync(_ribbons_container, "mega_event_map_ribbon"); }

        /// <summary>
        /// Locked and gain_stars both switch between "default" and "show"; locked contains the xp
        /// icon and level number, and gain_stars contains the unlock text.
        /// </summary>
        private void Locked_Default() { _locked.StateMachine.SendEvent("default"); }

        private Task Locked_Default_Async() { return SendEventAsync(_locked, "default"); }

        private void Locked_Show() { _locked.StateMachine.SendEvent("show"); }

        private Task Locked_Show_Async() { return SendEventAsync(_locked, "show"); }

        private void Gain_stars_Default() { _gain_stars.StateMachine.SendEvent("default"); }

        private Task Gain_stars_Default_Async() { return SendEventAsync(_gain_stars, "default"); }

        private void Gain_stars_Show() { _gain_stars.StateMachine.SendEvent("show"); }

        private Task Gain_stars_Show_Async() { return SendEventAsync(_gain_stars, "show"); }

        /// <summary>
        /// The play button receives "up", "up1" or "up2".
        /// </summary>
        private void Play_button_Up() { _play_button.StateMachine.SendEvent("up"); }

        private Task Play_button_Up_Async() { return SendEventAsync(_play_button, "up"); }

        private void Play_button_Up1() { _play_button.StateMachine.SendEvent("up1"); }

        private Task Play_button_Up1_Async() { return SendEventAsync(_play_button, "up1"); }

        private void Play_button_Up2() { _play_button.StateMachine.SendEvent("up2"); }

        private Task Play_button_Up2_Async() { return SendEventAsync(_play_button, "up2"); }

        protected override void InitializeComponents()
        {
            // Every lookup after this one searches inside a node found earlier, so the order
            // matters: moving a line above the lookup of its parent would search a node that is
            // still null.
            _content = _rootNode.FindById<ControlNode>("content");
            _layer_0 = _content.FindById<ControlNode>("layer_0");
            _layer_1 = _content.FindById<ControlNode>("layer_1");
            _layer_2 = _content.FindById<ControlNode>("layer_2");
            // layer_0 holds only the background, and layer_1 holds only the card placeholder.
            _bg_color = _layer_0.FindById<ControlNode>("bg_color");
            _card_placeholder = _layer_1.FindById<ControlNode>("card_placeholder");
            // Everything drawn above the card comes from layer_2.
            _shadow = _layer_2.FindById<ControlNode>("shadow");
            _ribbons_container = _layer_2.FindById<ControlNode>("ribbons_container");
            _stars_placeholder = _layer_2.FindById<ControlNode>("stars_placeholder");
            _locked = _layer_2.FindById<ControlNode>("locked");
            _gain_stars = _layer_2.FindById<ControlNode>("gain_stars");
            _events_cont = _layer_2.FindById<ControlNode>("events_cont");
            _play_button = _layer_2.FindById<ButtonNode>("play_button");
            // Title and time text are found inside ribbons_container, not directly in the layer.
            _txt_title = _ribbons_container.FindById<BitmapTextNode2>("txt_title");
            _txt_time = _ribbons_container.FindById<BitmapTextNode>("txt_time");
            _xp_icon = _locked.FindById<SpriteNode>("xp_icon");
            _num_level = _locked.FindById<BitmapTextNode>("num_level");
            _unlock_city = _gain_stars.FindById<MultilineBitmapTextNode>("unlock_city");
            // The button sound lives under the play button itself.
            _mc_sfxButtonSound = _play_button.FindById<SoundNode>("mc_sfxButtonSound");
            // Base initialization runs only after every field above has been assigned.
            base.InitializeComponents();
        }
    }
}
