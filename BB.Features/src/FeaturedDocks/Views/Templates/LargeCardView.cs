/*
 * Binds a large featured-menu card to its scene nodes and passes card behaviour to a template
 * component built on the same root node. The constructor asks the supplied factory for that
 * component, relays the component's clicks through this view's own Clicked event, and measures the
 * card from the content node's bounds. Showing an item, positioning and the exposed view list are
 * all delegated to the component, and disposal tears the component down before the base control.
 * Below that, paired helpers send named events to the state machines of the background, shadow,
 * ribbon, lock, star and play button nodes, and InitializeComponents resolves every node field by
 * id from the scene tree.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.FeaturedDocks.Models;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.FeaturedDocks.Views.Templates
{
    [SceneResource("builtin/hud/featured_menu", "card_template_large.object")]
    internal class LargeCardView : UiControl, ILargeCardView
    {
        /// <summary>
        /// Created once per view from the root node and owned by it: OnDispose disposes it, and
        /// most public members delegate to it.
        /// </summary>
        private readonly ICardTemplateComponent _cardTemplateComponent;

        /// <summary>
        /// Starting with an empty handler means Clicked can be invoked without a null check, even
        /// when nobody has subscribed.
        /// </summary>
        public event Action<Item> Clicked = _ => { };

        public LargeCardView(ContainerNode rootNode, Func<ContainerNode, ICardTemplateComponent> templateComponentFactory, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The factory receives the same root node this control was built on, so the component
            // works on the same scene tree as the fields resolved in InitializeComponents.
            _cardTemplateComponent = templateComponentFactory(rootNode);
            // The lambda reads Clicked each time it fires, so handlers added to this view after
            // construction still receive clicks coming from the component.
            _cardTemplateComponent.Clicked += i => Clicked(i);
            // _content is assigned only in InitializeComponents, so that method must have run
            // before this line or the read hits a null field. The size is taken once here and not
            // refreshed, so later changes to the content bounds do not show in Size.
            Size = _content.BoundingRect.Size();
        }

        /// <summary>
        /// Passed straight through from the component; this view keeps no list of its own.
        /// </summary>
        public IReadOnlyList<AbstractNode> Views => _cardTemplateComponent.Views;

        public Monosyne.Size Size { get; }
        /// <summary>
        /// Fixed for this class, whatever item is shown.
        /// </summary>
        public CardInfo.Size TemplateSize => CardInfo.Size.Large;

        /// <summary>
        /// Virtual so a subclass can add its own work around the component's item handling.
        /// </summary>
        public virtual void SetItem(Item item) => _cardTemplateComponent.SetItem(item);
        /// <summary>
        /// Coordinates go to the component unchanged.
        /// </summary>
        public void SetPosition(int x, int y) => _cardTemplateComponent.SetPosition(x, y);
        protected override void OnDispose()
        {
            // The component is disposed before the base control's own disposal runs.
            _cardTemplateComponent.Dispose();
            base.OnDispose();
        }

        #region SmCl ContentSystemGenerator.Templates.StateMachine.Control.v5
        /// <summary>
        /// Each pair in these regions sends one named event to a node's state machine. The plain
        /// method calls SendEvent on it directly. The _Async form goes through the base
        /// SendEventAsync and returns its Task. Event names are string literals, so a renamed state
        /// event in the scene needs the matching literal changed here.
        /// </summary>
        private void Bg_color_Default()
        {
            _bg_color.StateMachine.SendEvent("default");
        }
                
        private System.Threading.Tasks.Task Bg_color_Default_Async()
        {
            // The Task from SendEventAsync is returned without being awaited, so the caller
            // decides whether to wait for it.
            return SendEventAsync(_bg_color, "default");
        }

        private void Bg_color_Classic()
        {
            _bg_color.StateMachine.SendEvent("classic");
        }
                
        private System.Threading.Tasks.Task Bg_color_Classic_Async()
        {
            return SendEventAsync(_bg_color, "classic");
        }

        private void Bg_color_New()
        {
            _bg_color.StateMachine.SendEvent("new");
        }
                
        private System.Threading.Tasks.Task Bg_color_New_Async()
        {
            return SendEventAsync(_bg_color, "new");
        }

        private void Bg_color_Closing()
        {
            _bg_color.StateMachine.SendEvent("closing");
        }
                
        private System.Threading.Tasks.Task Bg_color_Closing_Async()
        {
            return SendEventAsync(_bg_color, "closing");
        }

        private void Bg_color_Orange()
        {
            _bg_color.StateMachine.SendEvent("orange");
        }
                
        private System.Threading.Tasks.Task Bg_color_Orange_Async()
        {
            return SendEventAsync(_bg_color, "orange");
        }

        private void Bg_color_Red()
        {
            _bg_color.StateMachine.SendEvent("red");
        }
                
        private System.Threading.Tasks.Task Bg_color_Red_Async()
        {
            return SendEventAsync(_bg_color, "red");
        }

        private void Bg_color_Elite()
        {
            _bg_color.StateMachine.SendEvent("elite");
        }
                
        private System.Threading.Tasks.Task Bg_color_Elite_Async()
        {
            return SendEventAsync(_bg_color, "elite");
        }

        #endregion

        #region SmCl ContentSystemGenerator.Templates.StateMachine.Control.v5
        /// <summary>
        /// The shadow node is driven only by its hide and show events.
        /// </summary>
        private void Shadow_Hide()
        {
            _shadow.StateMachine.SendEvent("hide");
        }
                
        private System.Threading.Tasks.Task Shadow_Hide_Async()
        {
            return SendEventAsync(_shadow, "hide");
        }

        private void Shadow_Show()
        {
            _shadow.StateMachine.SendEvent("show");
        }
                
        private System.Threading.Tasks.Task Shadow_Show_Async()
        {
            return SendEventAsync(_shadow, "show");
        }

        #endregion

        #region SmCl ContentSystemGenerator.Templates.StateMachine.Control.v5
        /// <summary>
        /// Every ribbon variant goes through the one state machine on _ribbons_container. That
        /// container is also the parent of the title and time text nodes that InitializeComponents
        /// resolves.
        /// </summary>
        private void Ribbons_container_Default()
        {
            _ribbons_container.StateMachine.SendEvent("default");
        }
                
        private System.Threading.Tasks.Task Ribbons_container_Default_Async()
        {
            return SendEventAsync(_ribbons_container, "default");
        }

        private void Ribbons_container_HighRollerRibbon()
        {
            _ribbons_container.StateMachine.SendEvent("high_roller_ribbon");
        }
                
        private System.Threading.Tasks.Task Ribbons_container_HighRollerRibbon_Async()
        {
            return SendEventAsync(_ribbons_container, "high_roller_ribbon");
        }

        private void Ribbons_container_ClosingSoonRibbon()
        {
            _ribbons_container.StateMachine.SendEvent("closing_soon_ribbon");
        }
                
        private System.Threading.Tasks.Task Ribbons_container_ClosingSoonRibbon_Async()
        {
            return SendEventAsync(_ribbons_container, "closing_soon_ribbon");
        }

        private void Ribbons_container_CardSaleRibbon()
        {
            _ribbons_container.StateMachine.SendEvent("card_sale_ribbon");
        }
                
        private System.Threading.Tasks.Task Ribbons_container_CardSaleRibbon_Async()
        {
            return SendEventAsync(_ribbons_container, "card_sale_ribbon");
        }

        private void Ribbons_container_ClassicsRibbon()
        {
            _ribbons_container.StateMachine.SendEvent("classics_ribbon");
        }
                
        private System.Threading.Tasks.Task Ribbons_container_ClassicsRibbon_Async()
        {
            return SendEventAsync(_ribbons_container, "classics_ribbon");
        }

        private void Ribbons_container_NewRibbon()
        {
            _ribbons_container.StateMachine.SendEvent("new_ribbon");
        }
                
        private System.Threading.Tasks.Task Ribbons_container_NewRibbon_Async()
        {
            return SendEventAsync(_ribbons_container, "new_ribbon");
        }

        private void Ribbons_container_CommunityEventRibbon()
        {
            _ribbons_container.StateMachine.SendEvent("community_event_ribbon");
        }
                
        private System.Threading.Tasks.Task Ribbons_container_CommunityEventRibbon_Async()
        {
            return SendEventAsync(_ribbons_container, "community_event_ribbon");
        }

        private void Ribbons_container_EliteRibbon()
        {
            _ribbons_container.StateMachine.SendEvent("elite_ribbon");
        }
                
        private System.Threading.Tasks.Task Ribbons_container_EliteRibbon_Async()
        {
            return SendEventAsync(_ribbons_container, "elite_ribbon");
        }

        private void Ribbons_container_EventsCommonRibbon()
        {
            _ribbons_container.StateMachine.SendEvent("events_common_ribbon");
        }
                
        private System.Threading.Tasks.Task Ribbons_container_EventsCommonRibbon_Async()
        {
            return SendEventAsync(_ribbons_container, "events_common_ribbon");
        }

        private void Ribbons_container_MegaEventLargeRibbon()
        {
            _ribbons_container.StateMachine.SendEvent("mega_event_large_ribbon");
        }
                
        private System.Threading.Tasks.Task Ribbons_container_MegaEventLargeRibbon_Async()
        {
            return SendEventAsync(_ribbons_container, "mega_event_large_ribbon");
        }

        private void Ribbons_container_MegaEventMapRibbon()
        {
            _ribbons_container.StateMachine.SendEvent("mega_event_map_ribbon");
        }
                
        private System.Threading.Tasks.Task Ribbons_container_MegaEventMapRibbon_Async()
        {
            return SendEventAsync(_ribbons_container, "mega_event_map_ribbon");
        }

        #endregion

        #region SmCl ContentSystemGenerator.Templates.StateMachine.Control.v5
        /// <summary>
        /// The locked node is the parent of the xp icon and level number nodes, which are looked up
        /// beneath it in InitializeComponents.
        /// </summary>
        private void Locked_Default()
        {
            _locked.StateMachine.SendEvent("default");
        }
                
        private System.Threading.Tasks.Task Locked_Default_Async()
        {
            return SendEventAsync(_locked, "default");
        }

        private void Locked_Show()
        {
            _locked.StateMachine.SendEvent("show");
        }
                
        private System.Threading.Tasks.Task Locked_Show_Async()
        {
            return SendEventAsync(_locked, "show");
        }

        #endregion

        #region SmCl ContentSystemGenerator.Templates.StateMachine.Control.v5
        /// <summary>
        /// The gain stars node is the parent of the unlock_city multiline text node.
        /// </summary>
        private void Gain_stars_Default()
        {
            _gain_stars.StateMachine.SendEvent("default");
        }
                
        private System.Threading.Tasks.Task Gain_stars_Default_Async()
        {
            return SendEventAsync(_gain_stars, "default");
        }

        private void Gain_stars_Show()
        {
            _gain_stars.StateMachine.SendEvent("show");
        }
                
        private System.Threading.Tasks.Task Gain_stars_Show_Async()
        {
            return SendEventAsync(_gain_stars, "show");
        }

        #endregion

        #region SmCl WidgetV5Generator.Control.UI.v5
        /// <summary>
        /// Unlike the other driven nodes, the play button is a ButtonNode, and its sound node is
        /// looked up beneath it.
        /// </summary>
        private void Play_button_Up()
        {
            _play_button.StateMachine.SendEvent("up");
        }
        
        private System.Threading.Tasks.Task Play_button_Up_Async()
        {
            return SendEventAsync(_play_button, "up");
        }
        
        private void Play_button_Up1()
        {
            _play_button.StateMachine.SendEvent("up1");
        }
        
        private System.Threading.Tasks.Task Play_button_Up1_Async()
        {
            return SendEventAsync(_play_button, "up1");
        }
        
        private void Play_button_Up2()
        {
            _play_button.StateMachine.SendEvent("up2");
        }
        
        private System.Threading.Tasks.Task Play_button_Up2_Async()
        {
            return SendEventAsync(_play_button, "up2");
        }
        #endregion
        /// <summary>
        /// Lookups run top-down, and each FindById searches under a parent assigned earlier in this
        /// method. Moving a child's line above its parent's would make it search through a null
        /// field. For example, _bg_color is found inside _layer_0, _layer_0 inside _content, and
        /// _content under the root node.
        /// </summary>
        protected override void InitializeComponents()
        {
            _content = this._rootNode.FindById<ControlNode>("content");
            _layer_0 = this._content.FindById<ControlNode>("layer_0");
            _layer_1 = this._content.FindById<ControlNode>("layer_1");
            _layer_2 = this._content.FindById<ControlNode>("layer_2");
            _bg_color = this._layer_0.FindById<ControlNode>("bg_color");
            _card_placeholder = this._layer_1.FindById<ControlNode>("card_placeholder");
            _shadow = this._layer_2.FindById<ControlNode>("shadow");
            _ribbons_container = this._layer_2.FindById<ControlNode>("ribbons_container");
            _stars_placeholder = this._layer_2.FindById<ControlNode>("stars_placeholder");
            _locked = this._layer_2.FindById<ControlNode>("locked");
            _gain_stars = this._layer_2.FindById<ControlNode>("gain_stars");
            _events_cont = this._layer_2.FindById<ControlNode>("events_cont");
            // The type argument has to match the node's real type in the scene, which is why this
            // lookup asks for ButtonNode and the text lookups below ask for their own node types.
            _play_button = this._layer_2.FindById<ButtonNode>("play_button");
            _txt_title = this._ribbons_container.FindById<BitmapTextNode2>("txt_title");
            _txt_time = this._ribbons_container.FindById<BitmapTextNode>("txt_time");
            _xp_icon = this._locked.FindById<SpriteNode>("xp_icon");
            _num_level = this._locked.FindById<BitmapTextNode>("num_level");
            _unlock_city = this._gain_stars.FindById<MultilineBitmapTextNode>("unlock_city");
            _mc_sfxButtonSound = this._play_button.FindById<SoundNode>("mc_sfxButtonSound");
            // The base call comes last, after every field has been assigned.
            base.InitializeComponents();
        }

        #region SmDc
        /// <summary>
        /// Filled only by InitializeComponents. Each field's declared type must match the type
        /// argument passed to FindById for its node.
        /// </summary>
        ControlNode _content;
        ControlNode _layer_0;
        ControlNode _layer_1;
        ControlNode _layer_2;
        ControlNode _bg_color;
        ControlNode _card_placeholder;
        ControlNode _shadow;
        ControlNode _ribbons_container;
        ControlNode _stars_placeholder;
        ControlNode _locked;
        ControlNode _gain_stars;
        ControlNode _events_cont;
        ButtonNode _play_button;
        BitmapTextNode2 _txt_title;
        BitmapTextNode _txt_time;
        SpriteNode _xp_icon;
        BitmapTextNode _num_level;
        MultilineBitmapTextNode _unlock_city;
        SoundNode _mc_sfxButtonSound;
        #endregion
    }
}
