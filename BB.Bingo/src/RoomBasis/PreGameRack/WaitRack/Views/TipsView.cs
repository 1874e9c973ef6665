/*
 * Scene control for one tip box, built from the "tip.object" resource. It shows a text in a
 * clickable button and fades in and out as a whole. Clicks are re-raised as TipClicked, and the
 * caller sets the text.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using ActionUtils = BB.MonosyneExt.Utils.ActionUtils;

namespace BB.Bingo.RoomBasis.PreGameRack.WaitRack.Views
{
    [SceneResource("builtin/bingo/bff", "tip.object")]
    internal class TipsView : UiControl, ITipsView
    {
        /// <summary>
        /// Fade duration passed to both the fade-in and the fade-out actions.
        /// </summary>
        private const int FadeDuration = 415;

        private ControlNode _tip_states;
        private ButtonNode _tip_btn;
        private MultilineBitmapTextNode _tip_txt;

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action TipClicked = () => { };

        public TipsView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // _tip_btn is already used here, so InitializeComponents must have filled the fields
            // before this constructor body runs.
            _tip_btn.Clicked += () =>
            {
                TipClicked();
            };

            // The box starts hidden; ShowTipBox makes it visible.
            Content.Visible = false;
        }

        public void SetText(string tip)
        {
            _tip_txt.SetText(tip);
        }

        public void ShowTipBox()
        {
            // Content is made visible before the fade-in starts, so the fade can be seen.
            Content.Visible = true;
            ActionUtils.StartAction(new FadeInAction(Content, FadeDuration), Content.GetFramePulse());
        }

        public async Task HideTipBoxAsync()
        {
            // Visibility is turned off only after the fade-out finishes; hiding first would cut
            // the animation.
            await ActionUtils.StartActionAsync(new FadeOutAction(Content, FadeDuration), Content.GetFramePulse());
            Content.Visible = false;
        }

        private void Tip_states_Visible()
        {
            _tip_states.StateMachine.SendEvent("visible");
        }

        /// <summary>
        /// Async variants return the task from SendEventAsync, so callers can await the state
        /// change.
        /// </summary>
        private Task Tip_states_Visible_Async()
        {
            return SendEventAsync(_tip_states, "visible");
        }

        private void Tip_states_Hidden()
        {
            _tip_states.StateMachine.SendEvent("hidden");
        }

        private Task Tip_states_Hidden_Async()
        {
            return SendEventAsync(_tip_states, "hidden");
        }

        private void Tip_btn_Up()
        {
            _tip_btn.StateMachine.SendEvent("up");
        }

        private Task Tip_btn_Up_Async()
        {
            return SendEventAsync(_tip_btn, "up");
        }

        protected override void InitializeComponents()
        {
            // Lookups are nested: the button is found under "tip_states", and the text is found
            // under the button.
            _tip_states = _rootNode.FindById<ControlNode>("tip_states");
            _tip_btn = _tip_states.FindById<ButtonNode>("tip_btn");
            _tip_txt = _tip_btn.FindById<MultilineBitmapTextNode>("tip_txt");
            base.InitializeComponents();
        }
    }
}
