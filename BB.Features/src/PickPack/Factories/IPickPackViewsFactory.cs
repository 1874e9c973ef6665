/*
 * Creates themed pick-pack assets from a theme name: the UI config, popups, fly animations, cards,
 * packs, badges and stage views. Most creators are asynchronous and return an IOperationResult to
 * check. LoadConfigAsync returns a UiConfig directly, and the three stage-view creators are
 * synchronous and return concrete classes.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.PickPack.Album;
using BB.Features.PickPack.Views;
using BB.Features.PickPack.Views.Cards;
using BB.Features.PickPack.Views.Packs;
using BB.Features.PickPack.Views.Popups;
using Core;

namespace BB.Features.PickPack.Factories
{
    internal interface IPickPackViewsFactory
    {
        Task<UiConfig> LoadConfigAsync(string themeName, CancellationToken token);

        Task<IOperationResult<IRecompletePopupView>> CreateRecompletePopupViewAsync(string themeName, CancellationToken token);
        
        Task<IOperationResult<IStageCompletePopupView>> CreateStageCompletePopupViewAsync(string themeName, CancellationToken token);
        
        Task<IOperationResult<IAlbumCompletePopupView>> CreateAlbumCompletePopupViewAsync(string contextThemeName, CancellationToken token);
        
        /// <summary>
        /// There are two rarity fly creators, one for conversion and one for the regular path, and
        /// both return IRarityFlyAnimView.
        /// </summary>
        Task<IOperationResult<IRarityFlyAnimView>> CreateConversionRarityFlyAnimViewAsync(string themeName, CancellationToken token);

        Task<IOperationResult<IRarityFlyAnimView>> CreateRarityFlyAnimViewAsync(string themeName, CancellationToken token);

        /// <summary>
        /// Takes only a pack id and theme, with no minigame view or card list, unlike
        /// IPickPackRevealingPackViewFactory.
        /// </summary>
        Task<IOperationResult<IRevealingPackView>> CreateRevealingPackViewAsync(int packId, string themeName, CancellationToken token);
        
        Task<IOperationResult<IRewardFlyAnimView>> CreateRewardFlyAnimViewAsync(string themeName, CancellationToken token);
        
        Task<IOperationResult<IStickerIconView>> CreateStickerIconViewAsync(int stickerId, string themeName, CancellationToken token);
        
        Task<IOperationResult<IMinigameView>> CreateMinigameViewAsync(string themeName, CancellationToken token);
        
        Task<IOperationResult<IStageIndicatorView>> CreateStageIndicatorViewAsync(string themeName, CancellationToken token);
        
        Task<IOperationResult<IRewardCardView>> CreateRewardCardViewAsync(string themeName, CancellationToken token);

        /// <summary>
        /// Sticker card views are created per stageId, so the caller needs the sticker's stage
        /// first, for example from IPickPackDataContext.GetSticker.
        /// </summary>
        Task<IOperationResult<IStickerCardView>> CreateStickerCardViewAsync(int stageId, string themeName, CancellationToken token);

        Task<IOperationResult<IJokerCardView>> CreateJokerCardViewAsync(string themeName, CancellationToken token);

        /// <summary>
        /// Album sticker views are also created per stage rather than per sticker.
        /// </summary>
        Task<IOperationResult<IAlbumStickerView>> CreateAlbumStickerViewAsync(int stageId, string themeName, CancellationToken token);

        Task<IOperationResult<IStageRewardView>> CreateStageRewardsViewAsync(string themeName, CancellationToken token);

        Task<IOperationResult<IPackView>> CreatePackViewAsync(int packId, string themeName, CancellationToken token);

        /// <summary>
        /// Badges are selected by templateId, not by pack id.
        /// </summary>
        Task<IOperationResult<IBenefitBadgeView>> CreateBenefitBadgeViewAsync(int templateId, string themeName, CancellationToken token);

        /// <summary>
        /// These return concrete view classes synchronously, so there is no operation result to
        /// check.
        /// </summary>
        TopStageView CreateTopStageView(string themeName);

        MiddleStageView CreateMiddleStageView(string themeName);
        
        BottomStageView CreateBottomStageView(string themeName);
    }
}
