/*
 * Declares a pre-round widget content view with a click event, show and hide calls, and an
 * expiration time setter.
 */
using System;
using BB.Assets;
using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.MetaChallenge.BffWidget.Views
{
    internal interface IMetaChallengePreRoundWidgetView : IContentView
    {
        event Action Clicked;
        void Show();
        void Hide();
        
        void SetExpiration(DateTime expirationTime);
    }
}
