/*
 * Produces sticker view models for album screens from several sources: album facade data for a
 * whole set, a single sticker looked up by id, reward options, or a friend's sticker list. The
 * set-wide builders share CreateInternal. It walks the facade's sticker DTOs in order and passes
 * each model to a callback that fills the owned amount and new flag, either from the shared
 * sticker repository or from a supplied array. Album4 gets its own view model subtype on the DTO
 * paths.
 */
using System.Linq;
using BB.Features.Albums.Album4.Models;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Models;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.User.Models;

namespace BB.Features.Albums.Common.Stickers
{
    internal class StickerViewModelsFactory : IStickerViewModelsFactory
    {
        private readonly IAlbumFacade _albumFacade;
        private readonly IStickersRepository _stickersRepository;

        public StickerViewModelsFactory(IAlbumFacade albumFacade, IStickersRepository stickersRepository)
        {
            _albumFacade = albumFacade;
            _stickersRepository = stickersRepository;
        }

        /// <summary>
        /// Finds the set that contains the sticker and then the sticker within it; First throws
        /// InvalidOperationException if the set has no sticker with that id.
        /// </summary>
        public StickerViewModel Create(int albumId, int stickerId)
        {
            var set = _albumFacade.GetSetModel(stickerId);
            var sticker = set.Stickers.First(s => s.sticker_id == stickerId);

            return CreateAndConfigureStickerViewModel(albumId, sticker, set.SetId);
        }

        /// <summary>
        /// Copies reward options straight across without the album facade. Description, Amount and
        /// IsNew therefore stay at their defaults, and Album4 ids still get the base view model
        /// type.
        /// </summary>
        public StickerViewModel Create(AlbumStickerOptions options)
        {
            return new StickerViewModel
            {
                Id = options.StickerId,
                Name = options.Title,
                Rarity = (int) options.Rarity,
                IsTradable = options.IsTradable,
                AlbumId = options.AlbumId,
                SetId = options.SetId,
                StickerIndex = options.StickerIndex
            };
        }

        public StickerViewModel CreateCompleted(RewardModel reward)
        {
            // Unlike Create, which leaves Amount at its default, this sets it to 1.
            var stickerViewModel = Create(AlbumStickerOptions.CreateFromReward(reward));
            stickerViewModel.Amount = 1;

            return stickerViewModel;
        }

        public StickerViewModel[] CreateMany(int albumId, int setId)
        {
            return CreateInternal(albumId, setId, SetMissingStickerAmountAndNew);

            void SetMissingStickerAmountAndNew(StickerViewModel viewModel)
            {
                // Stickers that are absent from the repository keep the default Amount and IsNew.
                if (_stickersRepository.TryGet(viewModel.Id, out var stickerModel))
                {
                    viewModel.Amount = stickerModel.Amount;
                    viewModel.IsNew = stickerModel.IsNew;
                }
            }
        }

        public StickerViewModel[] CreateMany(int albumId, int setId, AlbumSticker[] userStickers, bool canBeClicked)
        {
            var set = CreateMany(albumId, setId);

            foreach (var userSticker in userStickers)
            {
                // Friend stickers that are not in this set are skipped; only matching ones affect
                // IsGiftable.
                var existingSticker = set.FirstOrDefault(s => s.Id == userSticker.sticker_id);

                // For example, an own Amount of 0 with a friend amount of 3 and canBeClicked true
                // gives giftable. A friend amount of 1, an own Amount of 1 or canBeClicked false
                // each gives not giftable.
                if (existingSticker != null)
                {
                    // Giftable sticker - sticker that exists in the friends' album and can be sent.
                    // Gift button should be shown only if:
                    // 1) A user has no such sticker at all
                    // 2) A friend has at least two such stickers
                    existingSticker.IsGiftable = existingSticker.Amount == 0 && userSticker.amount > 1 && canBeClicked;
                }
            }

            return set;
        }

        public StickerViewModel[] CreateStatic(int albumId, int setId, AlbumSticker[] stickers)
        {
            // Builds the same set layout as CreateMany, but amounts and new flags come from the
            // supplied array instead of the repository; stickers not found in that array keep
            // their defaults.
            return CreateInternal(albumId, setId, FillAmountAndNew);

            void FillAmountAndNew(StickerViewModel viewModel)
            {
                var albumSticker = stickers.FirstOrDefault(s => s.sticker_id == viewModel.Id);

                if (albumSticker != null)
                {
                    viewModel.Amount = albumSticker.amount;
                    viewModel.IsNew = albumSticker.is_new;
                }
            }
        }

        private StickerViewModel[] CreateInternal(int albumId, int setId, System.Action<StickerViewModel> fillCollectedSticker)
        {
            var stickers = _albumFacade.GetStickerDtos(albumId, setId);
            // The array size matches the DTO count, so an empty set yields an empty array.
            var viewModels = new StickerViewModel[stickers.Length];

            for (var i = 0; i < stickers.Length; i++)
            {
                var sticker = stickers[i];
                var viewModel = CreateAndConfigureStickerViewModel(albumId, sticker, setId);
                // Index is the position in the facade's order, from 0 to length minus one, and is
                // separate from the StickerIndex copied from the DTO.
                viewModel.Index = i;

                fillCollectedSticker(viewModel);

                viewModels[i] = viewModel;
            }

            return viewModels;
        }

        private static StickerViewModel CreateAndConfigureStickerViewModel(int albumId, StickerDto sticker, int setId)
        {
            // The concrete type is chosen first so the field assignments below apply to either
            // subtype.
            var viewModel = CreateStickerViewModel((AlbumId) albumId);
            viewModel.Id = sticker.sticker_id;
            viewModel.SetId = setId;
            viewModel.Name = sticker.name;
            viewModel.Rarity = sticker.rarity_tier;
            viewModel.IsTradable = sticker.is_tradable;
            viewModel.Description = sticker.description;
            viewModel.StickerIndex = sticker.index;
            viewModel.AlbumId = albumId;

            return viewModel;
        }

        private static StickerViewModel CreateStickerViewModel(AlbumId albumId)
        {
            // Album4 maps to Album4StickerViewModel; every other album id, including values with
            // no named member, gets the base type.
            return albumId switch
            {
                AlbumId.Album4 => new Album4StickerViewModel(),
                _ => new StickerViewModel()
            };
        }
    }
}
