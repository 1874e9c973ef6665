/*
 * Medium-size card for the featured menu, bound to its own scene object and built from the same
 * node ids as the large card. Construction runs in a fixed order: the base constructor resolves
 * the scene nodes, then the factory creates a card component over the same root node, then the
 * component's clicks are forwarded through this view's Clicked event, and finally Size is measured
 * from the content node. Showing an item and positioning the card are handed to that component.
 * The private helpers each send one named event to the state machine of a child node, either at
 * once or through SendEventAsync, which returns a task. On dispose, the component is released
 * before the base teardown.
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
    /// <summary>
    /// Binds this view to the medium card template scene; it uses the same node ids as the large
    /// card, so both scenes must keep those ids in step.
    /// </summary>
    [SceneResource("builtin/hud/featured_menu", "card_template_medium.object")]
    internal class MediumCardView : UiControl, IMediumCardView
    {
        /// <summary>
        /// Created per view from the factory and owned by it; it is disposed together with the
        /// view.
        /// </summary>
        private readonly ICardTemplateComponent _cardTemplateComponent;

        /// <summary>
        /// The empty default handler lets the forwarded click be raised without a null check.
        /// </summary>
        public event Action<Item> Clicked = _ => { };

        /// <summary>
        /// InitializeComponents has run inside the base constructor by the time _content is read
        /// below.
        /// </summary>
        public MediumCardView(ContainerNode rootNode, Func<ContainerNode, ICardTemplateComponent> templateComponentFactory, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The factory gets the root node rather than _content, so the component can reach the
            // whole scene tree; it must return an object, because the next line subscribes to it
            // and would throw on null.
            _cardTemplateComponent = templateComponentFactory(rootNode);
            // Clicked is read when the click happens, so subscribers added later are still
            // reached.
            _cardTemplateComponent.Clicked += i => Clicked(i);
            // Measured once, from the medium template's content bounds.
            Size = _content.BoundingRect.Size();
        }

        /// <summary>
        /// Forwarded live from the component, not copied.
        /// </summary>
        public IReadOnlyList<AbstractNode> Views => _cardTemplateComponent.Views;

        /// <summary>
        /// Get-only, so only the constructor can assign it; if the content bounds measure 300 by
        /// 200 at construction, Size stays 300 by 200 for the life of the view.
        /// </summary>
        public Monosyne.Size Size { get; }
        /// <summary>
        /// Fixed to Medium; this is the only member that differs from the large card besides the
        /// scene resource.
        /// </summary>
        public CardInfo.Size TemplateSize => CardInfo.Size.Medium;

        /// <summary>
        /// Virtual; an override should still pass the item on to the component.
        /// </summary>
        public virtual void SetItem(Item item) => _cardTemplateComponent.SetItem(item);
        /// <summary>
        /// Position is passed to the component rather than applied to this control, so where the
        /// card ends up depends on how the component moves its nodes; no range check is made here,
        /// and negative values pass through unchanged.
        /// </summary>
        public void SetPosition(int x, int y) => _cardTemplateComponent.SetPosition(x, y);
        /// <summary>
        /// The component goes first while the scene nodes it uses still exist.
        /// </summary>
        protected override void OnDispose()
        {
            // The component was assigned in the constructor and is never replaced, so this
            // disposes the same instance that the click forwarding was attached to.
            _cardTemplateComponent.Dispose();
            // The override replaces the base method, so leaving out this call would skip the base
            // class's own teardown.
            base.OnDispose();
        }

        #region SmCl ContentSystemGenerator.Templates.StateMachine.Control.v5
        /// <summary>
        /// Sends named events to the background state machine; the names must match the scene, and
        /// an unknown name does not change the state.
        /// </summary>
        private void Bg_color_Default()
        {
            // The plain form sends the event and returns at once, without waiting for any
            // transition to play.
            _bg_color.StateMachine.SendEvent("default");
        }
                
        /// <summary>
        /// Returns a task that completes when the transition is done.
        /// </summary>
        private System.Threading.Tasks.Task Bg_color_Default_Async()
        {
            // SendEventAsync is given the node, not its state machine, and the base class reaches
            // the machine from there.
            return SendEventAsync(_bg_color, "default");
        }

        /// <summary>
        /// All seven colour events (default, classic, new, closing, orange, red, elite) go to the
        /// single _bg_color machine, so the colour shown depends on the last of them that the
        /// machine accepted.
        /// </summary>
        private void Bg_color_Classic()
        {
            _bg_color.StateMachine.SendEvent("classic");
        }
                
        private System.Threading.Tasks.Task Bg_color_Classic_Async()
        {
            return SendEventAsync(_bg_color, "classic");
        }

        /// <summary>
        /// This "new" event only reaches the background; the ribbon container has its own
        /// "new_ribbon" event, and sending one does not send the other.
        /// </summary>
        private void Bg_color_New()
        {
            _bg_color.StateMachine.SendEvent("new");
        }
                
        private System.Threading.Tasks.Task Bg_color_New_Async()
        {
            return SendEventAsync(_bg_color, "new");
        }

        /// <summary>
        /// "closing" is a background colour event and is separate from the ribbon's
        /// "closing_soon_ribbon".
        /// </summary>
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
        /// The shadow machine takes only hide and show, and this class has no default event for it,
        /// so resetting the shadow means sending one of these two.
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
        /// The snake_case event strings, not the method names, decide which ribbon state is
        /// entered.
        /// </summary>
        private void Ribbons_container_Default()
        {
            // "default" is also sent to other nodes, but each node has its own state machine, so
            // the same string can mean a different state on each.
            _ribbons_container.StateMachine.SendEvent("default");
        }
                
        private System.Threading.Tasks.Task Ribbons_container_Default_Async()
        {
            return SendEventAsync(_ribbons_container, "default");
        }

        /// <summary>
        /// The ribbon container accepts eleven events in all, default plus ten named ribbons, and
        /// every one of them goes to the same machine.
        /// </summary>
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
        /// Lock overlay events: default and show.
        /// </summary>
        private void Locked_Default()
        {
            // The lock overlay holds the xp_icon and num_level nodes, so whatever this event shows
            // or hides also applies to the level display.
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
        /// Gain stars has only default and show; the unlock_city text is a child of this node, so
        /// it is visible only when the overlay is.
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
        /// Play button events come from the widget generator.
        /// </summary>
        private void Play_button_Up()
        {
            // These events go to the button node's own state machine, which is separate from the
            // machines of the overlays around it.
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
        /// Parents are looked up before their children, and base initialization is called last,
        /// once every field is set.
        /// </summary>
        protected override void InitializeComponents()
        {
            // Root of every lookup below, and the source of Size.
            _content = this._rootNode.FindById<ControlNode>("content");
            // The layers are searched only under content, so a node with the same id elsewhere in
            // the scene is never matched.
            _layer_0 = this._content.FindById<ControlNode>("layer_0");
            _layer_1 = this._content.FindById<ControlNode>("layer_1");
            _layer_2 = this._content.FindById<ControlNode>("layer_2");
            // The background is found under layer_0 and the card placeholder under layer_1, while
            // the overlays, ribbon and button are all under layer_2. If a node moves to another
            // layer in the scene, the parent used for its lookup here has to change too.
            _bg_color = this._layer_0.FindById<ControlNode>("bg_color");
            _card_placeholder = this._layer_1.FindById<ControlNode>("card_placeholder");
            _shadow = this._layer_2.FindById<ControlNode>("shadow");
            _ribbons_container = this._layer_2.FindById<ControlNode>("ribbons_container");
            _stars_placeholder = this._layer_2.FindById<ControlNode>("stars_placeholder");
            _locked = this._layer_2.FindById<ControlNode>("locked");
            _gain_stars = this._layer_2.FindById<ControlNode>("gain_stars");
            _events_cont = this._layer_2.FindById<ControlNode>("events_cont");
            // This lookup asks for a ButtonNode, unlike the ControlNode lookups above, so the
            // scene's play_button must be a button node.
            _play_button = this._layer_2.FindById<ButtonNode>("play_button");
            // Title and time texts sit under the ribbon container.
            _txt_title = this._ribbons_container.FindById<BitmapTextNode2>("txt_title");
            // The title is looked up as BitmapTextNode2 and the time as BitmapTextNode; the type
            // passed to FindById must match the node type in the scene.
            _txt_time = this._ribbons_container.FindById<BitmapTextNode>("txt_time");
            // The level icon and number are searched under locked, so they cannot be found if the
            // scene places them outside the lock overlay.
            _xp_icon = this._locked.FindById<SpriteNode>("xp_icon");
            _num_level = this._locked.FindById<BitmapTextNode>("num_level");
            _unlock_city = this._gain_stars.FindById<MultilineBitmapTextNode>("unlock_city");
            // The click sound is looked up under the play button, so it lives in the button's
            // subtree rather than on the card.
            _mc_sfxButtonSound = this._play_button.FindById<SoundNode>("mc_sfxButtonSound");
            // Every field has been assigned by this point, so base initialization sees fully
            // resolved nodes.
            base.InitializeComponents();
        }

        #region SmDc
        /// <summary>
        /// These fields are not readonly because they are assigned in InitializeComponents, an
        /// override, and C# allows readonly fields to be set only in a constructor or initializer.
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
        /// <summary>
        /// This is the only field typed as a button, and the Play_button helpers send their events
        /// through its state machine.
        /// </summary>
        ButtonNode _play_button;
        /// <summary>
        /// Two different text node types are used for the title and the time, so code that sets
        /// their text must use the members of each type.
        /// </summary>
        BitmapTextNode2 _txt_title;
        BitmapTextNode _txt_time;
        SpriteNode _xp_icon;
        BitmapTextNode _num_level;
        MultilineBitmapTextNode _unlock_city;
        SoundNode _mc_sfxButtonSound;
        #endregion
    }
}
