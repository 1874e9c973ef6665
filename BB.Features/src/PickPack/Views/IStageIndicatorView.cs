/*
 * Stage indicator filled from a StageModel. It raises OpenAlbumButtonClicked with an int, can
 * block its button and shows a new marker. It returns collect and progress-update actions, the
 * latter built from an UpdatedStageProgressModel.
 */
using System;
using BB.Assets;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Communication.Models.Pack;
using Monosyne.Actions;

namespace BB.Features.PickPack.Views
{
    internal interface IStageIndicatorView : IContentView
    {
        event Action<int> OpenAlbumButtonClicked;

        void SetData(StageModel stageModel);
        void BlockButton();
        void UnblockButton();
        void SetNewIndicationState(bool isNew);

        AbstractAction GetCollectAction();
        AbstractAction GetUpdateProgressAction(UpdatedStageProgressModel updatedStageProgress);
    }
}
