/*
 * Scene root for the mini-game, holding at most one tier view and any number of win popups. The
 * root is wrapped by an aspect-ratio-dependent state node before it reaches the base class. The
 * tier and popup placeholders are looked up on the unwrapped root. A tier has to be removed with
 * RemoveTier before another can be added.
 */
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Features.Utils;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal class WomenSoccerMiniGameSceneView : BingoMiniGameViewBase, IWomenSoccerMiniGameSceneView
    {
        private readonly ContainerNode _contentContainer;
        private readonly ContainerNode _popupPlaceholder;
        /// <summary>
        /// Null when no tier is attached; AddTierView and RemoveTier use it to enforce a single
        /// tier.
        /// </summary>
        private IWomenSoccerMiniGameTierView _tierView;

        public WomenSoccerMiniGameSceneView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(MiniGameUtils.WrapByStateDependsOnAspectRatioNode(rootNode, "minigame", "minigame_screen", true), contentManager)
        {
            _contentContainer = rootNode.FindByIdAndVerify<ContainerNode>("tier_ph");
            _popupPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("pop_up_container");
        }

        public void AddTierView(IWomenSoccerMiniGameTierView tierView)
        {
            // Adding a second tier without removing the first throws InvalidOperationException.
            if (_tierView != null)
            {
                throw new InvalidOperationException("Tier already added!");
            }
            _tierView = tierView;
            _contentContainer.AddChild(_tierView);
        }

        public void RemoveTier(bool dispose)
        {
            if (_tierView != null)
            {
                // A dispose value of true uses remove mode Remove, and false uses Detach. With no
                // tier attached the call does nothing.
                _contentContainer.RemoveChild(_tierView, dispose ? Monosyne.Components.ComponentRemoveMode.Remove : Monosyne.Components.ComponentRemoveMode.Detach);
                _tierView = null;
            }
        }

        public void AddWinPopupView(IWomenSoccerWinPopupView popupView)
        {
            _popupPlaceholder.AddChild(popupView);
        }

        public void RemoveWinPopupView(IWomenSoccerWinPopupView popupView)
        {
            // Win popups are always taken out with remove mode Remove, unlike a tier, whose mode
            // the caller chooses.
            _popupPlaceholder.RemoveChild(popupView, Monosyne.Components.ComponentRemoveMode.Remove);
        }

        /// <summary>
        /// Show and hide complete at once without running any animation.
        /// </summary>
        public override Task ShowAnimatedAsync()
        {
            return Task.CompletedTask;
        }

        public override Task HideAnimatedAsync()
        {
            return Task.CompletedTask;
        }
    }
}
