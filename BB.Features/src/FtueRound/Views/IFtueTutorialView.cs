/*
 * Base tutorial view: Configure applies a round model, and EventPosted carries tutorial events to
 * listeners.
 */
using System;
using BB.Features.FtueRound.Models;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.FtueRound.Views {
    public interface IFtueTutorialView : IContentView, IDisposableOwner {
        event Action<FtueEvent> EventPosted;
        void Configure(FtueRoundModel roundModel);
    }
}
