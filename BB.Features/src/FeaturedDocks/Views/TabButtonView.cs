/*
 * A featured-menu tab button bound to one Tab. SetTab chooses icon states and titles for both the
 * normal and the active look, Active toggles the button between "active" and "up", and the lock
 * methods drive a separate button-states holder. A click on the inner button is re-raised as
 * Clicked carrying the current tab. All child nodes are found by id with verification in the
 * constructor, so they are in place before any setter runs.
 */
using System;
using BB.Assets;
using BB.Features.FeaturedDocks.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.FeaturedDocks.Views
{
    [SceneResource("builtin/hud/featured_menu", "button.object")]
    public class TabButtonView : UiControl, ITabButtonView
    {
        private readonly AbstractButtonNode _button;
        private readonly IControlComponentHolder _icon;
        private readonly IControlComponentHolder _iconActive;
        private readonly IControlComponentHolder _buttonStates;
        private readonly AbstractTextRendererNode _title;
        private readonly AbstractTextRendererNode _titleActive;
        private Tab _tab;

        /// <summary>
        /// The empty default delegate lets Clicked be raised with no subscribers; before SetTab it
        /// carries null.
        /// </summary>
        public event Action<Tab> Clicked = delegate {};

        public TabButtonView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _button = _rootNode.FindByIdAndVerify<AbstractButtonNode>("button");
            _icon = _button.FindByIdAndVerify<IControlComponentHolder>("icon");
            _iconActive = _button.FindByIdAndVerify<IControlComponentHolder>("icon_active");
            _buttonStates = _button.FindByIdAndVerify<IControlComponentHolder>("btn_states");
            _title = _button.FindByIdAndVerify<AbstractTextRendererNode>("title");
            _titleActive = _button.FindByIdAndVerify<AbstractTextRendererNode>("title_active");

            _button.Clicked += () => Clicked(_tab);
        }
        
        public bool Active { set => _button.ToState(value ? "active" : "up"); }

        public void SetTab(Tab tab)
        { 
            _tab = tab;

            // Each known icon uses the same state name on both the normal and the active icon
            // holder; any other value falls back to "default" on both.
            switch (_tab.Icon)
            {
                case Icon.Events:
                    _icon.ToState("events");
                    _iconActive.ToState("events");
                    break;
                case Icon.Seasonal:
                    _icon.ToState("seasonal");
                    _iconActive.ToState("seasonal");
                    break;
                case Icon.Bonus:
                    _icon.ToState("bonus");
                    _iconActive.ToState("bonus");
                    break;
                case Icon.HighRollers:
                    _icon.ToState("high_rollers");
                    _iconActive.ToState("high_rollers");
                    break;
                case Icon.Slots:
                    _icon.ToState("slots");
                    _iconActive.ToState("slots");
                    break;
                default:
                    _icon.ToState("default");
                    _iconActive.ToState("default");
                    break;
            }

            // The label goes to both text nodes, so the title reads the same whichever look is
            // showing.
            _title.SetText(_tab.Label);
            _titleActive.SetText(_tab.Label);
        }

        /// <summary>
        /// Locking and unlocking share _buttonStates, and withLock picks the variant that includes
        /// the lock; for example, false gives "disable_without_lock".
        /// </summary>
        public void SetTabLocked(bool withLock)
        {
            _buttonStates.ToState(withLock ? "disable_with_lock" : "disable_without_lock");
        }

        public void ShowTabUnlockedAnimation(bool withLock)
        {
            _buttonStates.ToState(withLock ? "unlocking_with_lock" : "unlocking_without_lock");
        }
    }
}
