/*
 * Stage completion popup that yields Unit. It takes the stage id and a list of album sticker views
 * and exposes the stage rewards component.
 */
using System.Collections.Generic;
using BB.Features.PickPack.Views.Cards;
using BB.Features.Views.Components;
using BB.Assets;
using Monosyne;

namespace BB.Features.PickPack.Views.Popups
{
    internal interface IStageCompletePopupView : IPopupViewBase, IContentViewWithResult<Unit>
    {
        IRewardsComponent StageRewards { get; }

        void SetStage(int id);
        void SetStickers(IReadOnlyList<IAlbumStickerView> views);
    }
}
