/*
 * The compact pre-round widget. At construction it builds its grand reward and milestones
 * indicator components from child nodes. Clicks on "unwrap_btn" are forwarded as ButtonClicked,
 * which the controller uses to open the maximized popup while it disables the button.
 */
using System;
using BB.Bingo.RoomModules.PlainTrail.Common;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Events.Game;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.PlainTrail.PreRoundWidget.Views
{
    internal class PlainTrailPreRoundWidgetView : UiControl, IPlainTrailPreRoundWidgetView
    {
        private readonly AbstractButtonNode _unwrapButton;

        public PlainTrailPreRoundWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _unwrapButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("unwrap_btn");
            _unwrapButton.Clicked += OnUnwrapButtonClicked;

            GrandRewardComponent = new PlainTrailPreRoundWidgetGrandRewardComponent(_rootNode.FindByIdAndVerify<AbstractNode>("grand_reward"));
            MilestonesIndicatorComponent = new PlainTrailPreRoundWidgetMilestonesIndicatorComponent(_rootNode.FindByIdAndVerify<AbstractNode>("progress_item"));
        }

        /// <summary>
        /// Starts as an empty delegate, so clicks raise it safely before anyone subscribes.
        /// </summary>
        public event Action ButtonClicked = () => { };

        public IPlainTrailPreRoundWidgetGrandRewardComponent GrandRewardComponent { get; }

        public IPlainTrailPreRoundWidgetMilestonesIndicatorComponent MilestonesIndicatorComponent { get; }

        public void SetMaximizeButtonEnabled(bool enabled)
        {
            _unwrapButton.Disabled = !enabled;
        }

        public void SetMaximizeButtonVisible(bool visible)
        {
            _unwrapButton.Hidden = !visible;
        }

        protected override void OnDispose()
        {
            // The click subscription from the constructor is removed before base disposal.
            _unwrapButton.Clicked -= OnUnwrapButtonClicked;
            base.OnDispose();
        }

        private void OnUnwrapButtonClicked()
        {
            ButtonClicked();
        }
    }
}
