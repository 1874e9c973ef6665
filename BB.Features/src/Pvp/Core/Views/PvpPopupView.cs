/*
 * Popup view that exposes lobby, duel and matching placeholder containers, found by id under the
 * root, and a sound player built on the same root. BlockNavigation ignores the back button until
 * the returned disposable is disposed.
 */
using System;
using BB.Assets;
using BB.Features.Pvp.Lobby.Views;
using BB.MonosyneExt;
using Core.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Core.Views
{
    internal class PvpPopupView : PopupViewBase<Unit>, IPvpPopupView
    {
        public PvpPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            Lobby = rootNode.FindByIdAndVerify<ContainerNode>("lobby_placeholder");
            Duel = rootNode.FindByIdAndVerify<ContainerNode>("duel_placeholder");
            Matching = rootNode.FindByIdAndVerify<ContainerNode>("matching_placeholder");
            SoundPlayer = new PvpSoundPlayer(rootNode);
        }

        public ContainerNode Lobby { get; }
        public ContainerNode Duel { get; }
        public ContainerNode Matching { get; }
        public IPvpSoundPlayer SoundPlayer { get; }

        public IDisposable BlockNavigation()
        {
            IgnoreBackButton();
            // Disposing the result calls HandleBackButton to restore back-button handling, so
            // callers must dispose it or navigation stays blocked.
            return new Disposable(HandleBackButton);
        }
    }
}
