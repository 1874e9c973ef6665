/*
 * Turns a collection of reward records into a flat list of completed-item display models for
 * popups. GetCompletedItems filters the rewards by type and event and hands each subset to a
 * builder. Each builder materialises its input, returns an empty sequence when there is nothing to
 * build, and otherwise makes one model per reward, or one per pack of stickers. Sticker view
 * models come from the injected factory. Every model gets its feed post from GetFeedpostModel,
 * which checks the session's sharing flag. The class holds no state beyond its two injected
 * dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Albums.Common.CompletedItems.Models;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Communication;
using BB.Features.Feed.Dto;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Utils;

namespace BB.Features.Albums.Common.CompletedItems.Providers
{
    /// <summary>
    /// Turns a batch of rewards into display models, in order: loose stickers, stickers inside
    /// reward containers, completed sets, then completed albums.
    /// </summary>
    public class CompletedItemsProvider : ICompletedItemsProvider
    {
        /// <summary>
        /// Used by BuildSticker to create one sticker view model for each sticker reward.
        /// </summary>
        private readonly IStickerViewModelsFactory _stickerViewModelsFactory;
        /// <summary>
        /// Only its SupportsSharing flag is read, when feed posts are built.
        /// </summary>
        private readonly AuthenticatedSession _authenticatedSession;

        public CompletedItemsProvider(IStickerViewModelsFactory stickerViewModelsFactory, AuthenticatedSession authenticatedSession)
        {
            _stickerViewModelsFactory = stickerViewModelsFactory;
            _authenticatedSession = authenticatedSession;
        }

        /// <summary>
        /// The input is enumerated several times, once per filter. Rewards that match no filter,
        /// such as plain credits or achievements for other events, produce no model.
        /// </summary>
        public IReadOnlyCollection<CompletedItemModelBase> GetCompletedItems(IReadOnlyCollection<RewardModel> rewards)
        {
            var list = new List<CompletedItemModelBase>();
            // A reward counts as a loose sticker by its type alone, whatever its event.
            list.AddRange(BuildStickersModel(rewards.Where(x => x.Type == RewardType.AlbumSticker)));

            // Stickers nested in reward containers get separate models, so they never share a
            // popup with loose stickers.
            var rewardsInsideContainer = rewards.Where(r => r.Type == RewardType.RewardContainer).SelectMany(r => r.Options.Rewards).Where(x => x.Type == RewardType.AlbumSticker).ToList();

            list.AddRange(BuildStickersModel(rewardsInsideContainer));

            // Sets and albums must match both the event and the Achievement type, so an
            // AlbumSetCompleted reward of any other type is dropped.
            list.AddRange(BuildSetsModel(rewards.Where(x => x.Event == RewardEvent.AlbumSetCompleted && x.Type == RewardType.Achievement)));
            list.AddRange(BuildAlbumsModel(rewards.Where(x => x.Event == RewardEvent.AlbumCompleted && x.Type == RewardType.Achievement)));
            return list;
        }

        private IEnumerable<CompletedItemModelBase> BuildSetsModel(IEnumerable<RewardModel> sets)
        {
            // Materialises the sequence once so the emptiness check and the loop do not enumerate
            // it twice.
            var setRewards = sets as RewardModel[] ?? sets.ToArray();
            if (setRewards.IsNullOrEmpty())
            {
                return Enumerable.Empty<CompletedItemModelBase>();
            }

            var list = new List<CompletedContainerModel>();
            foreach (var reward in setRewards)
            {
                // Id holds the set id while AlbumId names the owning album. The credits reward is
                // rebuilt from Options.CreditsReward rather than taken from the achievement
                // reward's own amount.
                var model = new CompletedContainerModel
                {
                    AlbumId = reward.Options.AlbumId,
                    ItemType = CompletedItemType.Set,
                    Id = reward.Options.SetId,
                    Reward = new RewardModel { Amount = reward.Options.CreditsReward, Type = RewardType.Credits },
                    FeedpostModel = GetFeedpostModel(reward.Options?.Brag)
                };

                list.Add(model);
            }

            return list;
        }

        private IEnumerable<CompletedItemModelBase> BuildAlbumsModel(IEnumerable<RewardModel> albums)
        {
            var albumRewards = albums as RewardModel[] ?? albums.ToArray();
            if (albumRewards.IsNullOrEmpty())
            {
                return Enumerable.Empty<CompletedItemModelBase>();
            }

            var list = new List<CompletedAlbumModel>();

            foreach (var reward in albumRewards)
            {
                // Id and AlbumId are both the album id. ShowRound is true only when Round is above
                // 1: Round 2 shows the round, Round 1 does not.
                var model = new CompletedAlbumModel
                {
                    AlbumId = reward.Options.AlbumId,
                    ItemType = CompletedItemType.Album,
                    Id = reward.Options.AlbumId,
                    Reward = new RewardModel { Amount = reward.Options.CreditsReward, Type = RewardType.Credits },
                    FeedpostModel = GetFeedpostModel(reward.Options?.Brag),
                    ShowRound = reward.Options.Recomplete.Round > 1,
                    Round = reward.Options.Recomplete.Round
                };

                list.Add(model);
            }

            return list;
        }
        
        /// <summary>
        /// Splits stickers into packs of 12, one popup model each; e.g. 25 stickers give
        /// ceil(25/12) = 3 models of 12, 12 and 1.
        /// </summary>
        private IEnumerable<CompletedItemModelBase> BuildStickersModel(IEnumerable<RewardModel> stickers)
        {
            var stickerRewards = stickers as RewardModel[] ?? stickers.ToArray();
            if(stickerRewards.IsNullOrEmpty())
            {
                return Enumerable.Empty<CompletedItemModelBase>();
            }

            var list = new List<CompletedItemModelBase>();
            // Dividing by 12d gives floating-point division, so the ceiling counts a partial pack.
            // With integer division, 25 / 12 would give 2, and the 25th sticker would be lost.
            var itemsCount = Math.Ceiling(stickerRewards.Length / 12d);
            for (var i = 0; i < itemsCount; i++)
            {
                // Pack i covers indexes i*12 through i*12+11, and the last pack may be shorter.
                // For 25 stickers, pack 2 holds only index 24.
                var rewardPack = stickerRewards.Skip(i * 12).Take(12).ToArray();
                var completedModel = BuildSticker(rewardPack);
                // BuildSticker returns null only for an empty pack, which cannot occur while i is
                // below the ceiling of the pack count.
                if (completedModel != null)
                {
                    list.Add(completedModel);
                }
            }
            return list;
        }

        private CompletedItemModelBase BuildSticker(RewardModel[] rewards)
        {
            if (rewards.IsNullOrEmpty())
                return null;

            // The album id comes from the first sticker alone, so the whole pack is treated as one
            // album. The chest type applies only when every sticker came from a chest, and a null
            // Options counts as not from a chest.
            var model = new CompletedStickersModel
            {
                AlbumId = rewards[0].Options.AlbumId,
                ItemType = rewards.All(x => x.Options?.FromChest ?? false) ? CompletedItemType.StickerFromChest : CompletedItemType.Sticker
            };
            var stickers = new List<StickerViewModel>();
            foreach (var reward in rewards)
            {
                var viewModel = _stickerViewModelsFactory.Create(AlbumStickerOptions.CreateFromReward(reward));
                // IsNew and Amount are copied from the reward onto the view model after the
                // factory has created it.
                viewModel.IsNew = reward.Options.IsNew;
                viewModel.Amount = (int)reward.Amount;
                stickers.Add(viewModel);
            }

            model.Stickers = stickers.ToArray();

            // Only the first brag found in the pack is used for sharing.
            var bragInfo = rewards.FirstOrDefault(x => x.Options?.Brag != null)?.Options?.Brag;

            model.FeedpostModel = GetFeedpostModel(bragInfo);

            return model;
        }

        /// <summary>
        /// bragInfo can be null, for example when no sticker in a pack has a brag. It is passed to
        /// Feedpost.FromBragInfo unchanged.
        /// </summary>
        private FeedpostModel GetFeedpostModel(BragInfoDto bragInfo)
        {
            // Without sharing support the model carries an empty feed post, which later hides the
            // share button.
            if (!_authenticatedSession.SupportsSharing)
            {
                return FeedpostModel.Empty;
            }
            return Feedpost.FromBragInfo(bragInfo);
        }
    }
}
