/*
 * Builds one SetViewModel for each configured set and then fills it from the server album data:
 * rewards, progress and completion state. It also counts the new stickers in each set using the
 * local sticker repository. The configured sets from the repository decide which view models
 * exist. Each Fill step looks its entries up by set_id and writes to the matching model, so an id
 * from the server that is not in the repository throws KeyNotFoundException. The steps only write
 * separate properties, so their order does not change the result.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Sets;
using BB.Features.Albums.Common.Stickers;

namespace BB.Features.Albums.Common.Layout.Set
{
    internal class SetViewModelFactory : ISetViewModelFactory
    {
        private readonly ISetsRepository _setsRepository;
        private readonly IStickersRepository _stickersRepository;

        public SetViewModelFactory(
            IStickersRepository stickersRepository,
            ISetsRepository setsRepository)
        {
            _stickersRepository = stickersRepository;
            _setsRepository = setsRepository;
        }

        public SetViewModel[] Create(Communication.Album album)
        {
            var sets = _setsRepository.GetAll().ToList();
            // Keyed by SetId so the server arrays can be matched by id. If two configured sets
            // share an id, the later one replaces the earlier one.
            var viewModelsMap = new Dictionary<int, SetViewModel>(sets.Count);
            for (var i = 0; i < sets.Count; i++)
            {
                var currentSet = sets[i];
                viewModelsMap[currentSet.SetId] = new SetViewModel
                {
                    Id = currentSet.SetId,
                    Name = currentSet.Name,
                    FrameColor = currentSet.FrameColor
                };
            }

            // Prizes are optional and skipped when absent. Progress and completions are read
            // without a null check.
            if (album.prizes is not null)
                FillWithRewards(viewModelsMap, album.prizes.sets_completion);
            FillWithProgress(viewModelsMap, album.progress.sets);
            FillWithState(viewModelsMap, album.completions.sets);
            FillWithNewStickers(viewModelsMap, sets);

            return viewModelsMap.Values.ToArray();
        }

        private static void FillWithRewards(IReadOnlyDictionary<int, SetViewModel> viewModels, SetCompletion[] sets)
        {
            foreach (var s in sets)
            {
                // Only the first reward of each completed set is shown, so a set with an empty
                // rewards array throws here.
                viewModels[s.set_id].RewardAmount = s.rewards[0].amount;
            }
        }

        private static void FillWithProgress(IReadOnlyDictionary<int, SetViewModel> viewModels, Communication.Set[] sets)
        {
            foreach (var s in sets)
            {
                viewModels[s.set_id].CurrentAmount = s.current_amount;
                viewModels[s.set_id].TotalAmount = s.total_amount;
            }
        }

        private static void FillWithState(IReadOnlyDictionary<int, SetViewModel> viewModels, SetState[] states)
        {
            foreach (var s in states)
            {
                viewModels[s.set_id].State = s.state;
            }
        }

        private void FillWithNewStickers(Dictionary<int, SetViewModel> viewModels, IReadOnlyCollection<SetConfigModel> sets)
        {
            foreach (var viewModel in viewModels.Values)
            {
                // Every model id came from this same sets list, so First always finds a match. A
                // sticker missing from the repository is not counted.
                foreach (var stickerDto in sets.First(s => s.SetId == viewModel.Id).Stickers)
                {
                    if (_stickersRepository.TryGet(stickerDto.sticker_id, out var sticker) && sticker.IsNew)
                        viewModel.NewStickersAmount++;
                }
            }
        }
    }
}
