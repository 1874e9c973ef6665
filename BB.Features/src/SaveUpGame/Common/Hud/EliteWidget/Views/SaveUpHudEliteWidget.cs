/*
 * Wraps the elite widget scene: it re-raises clicks of its btn_elite button as Clicked, exposes
 * the elite_widget_states animation for the HUD idle loop, and turns input on or off by blocking
 * the button's events.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.SaveUpGame.Common.Hud.EliteWidget.Views
{
    public class SaveUpHudEliteWidget : ContentView, ISaveUpHudEliteWidget
    {
        private readonly IControlComponentHolder _eliteWidgetStates;
        private readonly AbstractButtonNode _eliteBtn;

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check when nobody has
        /// subscribed.
        /// </summary>
        public event Action Clicked = () => {};

        public SaveUpHudEliteWidget(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _eliteBtn = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_elite");
            _eliteBtn.Clicked += () =>
            {
                Clicked();
            };

            _eliteWidgetStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("elite_widget_states");
        }
        
        public AbstractAction GetAnimationAction()
        {
            // Switches to the anim state and waits; the presenter plays this action before the
            // panel animation in each idle cycle.
            return _eliteWidgetStates.ChangeStateAndWait("anim");
        }

        public void Enable()
        {
            _eliteBtn.BlockEvents = false;
        }

        public void Disable()
        {
            // Only the button's events are affected; nothing here hides the widget.
            _eliteBtn.BlockEvents = true;
        }
    }
}
