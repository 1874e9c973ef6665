/*
 * Base for chef tip panels that show through a state action, stay for a set time, and then hide.
 * Subclasses call Setup with the tip model to set the display duration, and they may override
 * GetShowAction to change how showing plays. ShowAndHideAsync runs show, wait and hide in order,
 * and the wait is timed on the root node's frame pulse.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Chef.External.Tips.Models;
using BB.Assets;
using BB.MonosyneExt.Utils;
using ContentSystem;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.External.Tips.Common
{
    internal abstract class ChefTipView : UiControl
    {
        private readonly IControlComponentHolder _mainStates;
        private readonly IFramePulse _framePulse;
        private readonly ButtonNode _button;
       
        private int _showDurationMs;

        public event Action ButtonClicked = () => { };

        protected ChefTipView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _mainStates = rootNode.FindById<IControlComponentHolder>("tips_states");
            _framePulse = _mainStates.FramePulse;
            _button = rootNode.FindById<ButtonNode>("btn_go");
            _button.Clicked += () => ButtonClicked.Invoke();
        }

        public Task ShowAsync()
        {
            return GetShowAction().StartActionAsync(_framePulse);
        }
        
        public Task HideAsync()
        {
            // Button input is blocked before the hide state starts, so the button takes no clicks
            // while hiding, and nothing in this class unblocks it.
            _button.BlockEvents = true;
            return _mainStates.ToStateAsync("hide");
        }

        public async Task ShowAndHideAsync()
        {
            await ShowAsync();
            // The wait is 0 until Setup has run.
            await GameTimer.Wait(_showDurationMs, _rootNode.GetFramePulse());
            await HideAsync();
        }

        public void HideButton()
        {
            _button.BlockEvents = true;
            _button.ToState("hide");
        }

        protected void Setup(ChefExternalTipModel tipModel)
        {
            _showDurationMs = tipModel.ShowDurationMs;
        }

        protected virtual AbstractAction GetShowAction()
        {
            return _mainStates.ChangeStateAndWait("show");
        }
    }
}
