/*
 * Coloring dock view that finds its widget, text and bonus-drawing nodes by id under the root node
 * and drives them. A countdown timer shows expiry, two text nodes show the item count and studio
 * progress, and state switches drive the widget and the bonus drawing.
 */
namespace BB.Features.Coloring.FeaturedDocks
{
    using System;
    using BB.Features.Views.Components;
    using Monosyne.Content;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using BB.Assets;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using Monosyne.MVC;

    internal class ColoringDockView : UiControl, IColoringDockView
    {
        private readonly IControlComponentHolder _widgetStates;
        private readonly AbstractTextRendererNode _coloringItemsCountTextNode;
        private readonly AbstractTextRendererNode _progressTextNode;
        private readonly TimerCountdownComponent _timerComponent;
        private readonly IControlComponentHolder _bonusDrawingStates;

        public ColoringDockView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _widgetStates = rootNode.FindById<IControlComponentHolder>("widget");
            _coloringItemsCountTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_brush");
            _progressTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_progress");
            _bonusDrawingStates = rootNode.FindById<IControlComponentHolder>("bonus_drawing");
            // The timer component is created here rather than found by id, so this view owns it
            // and disposes it in OnDispose.
            _timerComponent = new TimerCountdownComponent(_rootNode, null);
        }

        public void AsExpired()
        {
            _timerComponent.OnEnded();
        }

        public void AsExpiredIn(DateTime time)
        {
            _timerComponent.StartTimer(time);
        }

        public void AsNewCounter(int amount)
        {
            _coloringItemsCountTextNode.SetText(amount.ToCommaSeparatedString());
        }

        public void AsProgress(int value)
        {
            // Progress is written as the bare number, so 100 shows as "100"; no percent sign is
            // added here.
            _progressTextNode.SetText(value.ToString());
        }

        public void SetBonusVisibility(bool isShown)
        {
            _bonusDrawingStates.ToState(isShown ? "show" : "hide");
        }

        public void Reset()
        {
            // Resetting only moves the widget to its "logo_anim" state; timer, texts and bonus
            // state are left as they are.
            _widgetStates.ToState("logo_anim");
        }

        protected override void OnDispose()
        {
            // The owned timer is disposed before the base dispose runs.
            _timerComponent.Dispose();
            base.OnDispose();
        }
    }
}
