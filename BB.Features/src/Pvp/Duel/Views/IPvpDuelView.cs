/*
 * Duel screen view contract. It offers forfeit and ways-to-win click events, user and opponent
 * profile components, a frame pulse, typed node lookup by string id, and toggles for the
 * disconnection indicator, the forfeit button and tutorial mode.
 */
using System;
using BB.Assets;
using BB.Features.Pvp.Core.Views;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Views
{
    internal interface IPvpDuelView : IContentView, IDisposableOwner
    {
        event Action ForfeitButtonClicked;
        event Action WaysToWinButtonClicked;

        IPvpUserProfileComponent UserProfile { get; }
        IPvpUserProfileComponent OpponentProfile { get; }
        IFramePulse FramePulse { get; }

        /// <summary>
        /// T must derive from AbstractNode. The id is a plain string, which is the form the
        /// constants in PvpDuelLayoutIds take.
        /// </summary>
        T GetNode<T>(string id) where T : AbstractNode;

        void ShowDisconnectionIndication();
        void HideDisconnectionIndication();
        void HideForfeitButton();
        void SetTutorialMode();
    }
}
