/*
 * Completed-album popup that reveals the round and the reward amount. Pressing the start button
 * sends "collect_1" to the animation container. The reveal sends "start" to that container, steps
 * the reward text through "start" and "increase_start", counts the amount up from 0 and finishes
 * with "end". Closing plays "collect_2". The reveal expects a CompletedAlbumModel.
 */
using System.Threading.Tasks;
using BB.Features.Albums.Common.CompletedItems.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Albums.Common.CompletedItems.Views
{
    public class AlbumCompletePopup : AlbumCollectPopupBase, IAlbumCompletePopup
    {
        #region Consts
        
        /// <summary>
        /// Round 3 is shown as "#3".
        /// </summary>
        private const string RoundFormat = "#{0}";

        #endregion Consts

        #region Fields

        private readonly IControlComponentHolder _animContainer;

        #endregion Fields

        public AlbumCompletePopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager, keyboardSettings)
        {
            _animContainer = rootNode.FindById<IControlComponentHolder>("anim_container");
            var buttonStart = rootNode.FindById<AbstractNode>("button_container_start").FindById<ButtonNode>("button");
            buttonStart.Clicked += () => _animContainer.StateMachine.SendEvent(new ParamEvent<string>("collect_1"));
        }

        protected override async Task ShowCompleteAnimationInternalAsync(CompletedItemModelBase completedItemModel)
        {
            // A direct cast, so any other model type throws InvalidCastException.
            var albumModel = (CompletedAlbumModel) completedItemModel;
            var rewardAmountNode = Content.FindById<AbstractNode>("reward_text").FindById<AbstractTextRendererNode>("amount");
            
            // The round sign stays in its layout default unless ShowRound is set.
            if (albumModel.ShowRound)
            {
                var recompleteSignNode = Content.FindById<IControlComponentHolder>("recomplete_sign");
                recompleteSignNode.ToState("show");

                var recompleteSignText = Content.FindById<AbstractTextRendererNode>("tf_amount");
                recompleteSignText.SetText(string.Format(RoundFormat, albumModel.Round));
            }

            // Sent without waiting, so the container animation runs alongside the reward text
            // states awaited below.
            _animContainer.StateMachine.SendEvent(new ParamEvent<string>("start"));

            var rewardTextNode = Content.FindById<IControlComponentHolder>("reward_text");
            await rewardTextNode.ToStateAsync("start");
            await rewardTextNode.ToStateAsync("increase_start");

            // Counts from 0 to the reward amount with linear easing over a duration of 1500,
            // advanced by the game frame pulse.
            var animation = new AnimationBuilder<long>()
                .FramePulse(Game.FramePulse)
                .Duration(1500)
                .Easing(Tweens.Linear)
                .Build(0, albumModel.Reward.Amount);

            // Each intermediate value is written to the amount label as the count runs.
            animation.Updated += l =>
            {
                rewardAmountNode.ChangeText(l.ToCommaSeparatedString());
            };
            
            // The animation is registered with the popup only while it plays and is released once
            // it finishes.
            AddOwnership(animation);
            await animation.StartAsync();
            RemoveOwnership(animation);

            // Not awaited, so the reveal completes as soon as the end state is requested.
            rewardTextNode.ToState("end");
        }

        public override Task PlayClosingAnimationAsync()
        {
            return _animContainer.ToStateAsync("collect_2");
        }
    }
}
