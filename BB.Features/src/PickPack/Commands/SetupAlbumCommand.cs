/*
 * Prepares the album for the minigame view. It creates and caches one reward view per stage and
 * one sticker view per sticker, builds the view binding through the thread environment, and
 * initializes the album component with a table of stage view models. SetupAlbumAsync fills the
 * cache first and returns Cancelled after either await if cancellation is seen. The cache
 * dictionaries are keyed by stage Id and sticker Id, and they are assigned to the shared
 * IAlbumViewsCache only after both view sets were created. The album is left hidden with scrolling
 * blocked, ready for the open animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.PickPack.Album;
using BB.Features.PickPack.Album.ViewModels;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Data;
using BB.Features.PickPack.Factories;
using BB.Features.PickPack.Views;
using BB.Features.PickPack.Views.Cards;
using BB.Features.Rewards.Command;
using BB.Features.Utils;
using BB.Features.Utils.Showing.Views;
using BB.Utils;
using BB.UI.ModelView;
using Core;
using Core.Threading;
using Monosyne.MVC;
using BB.MonosyneExt;
using IDataViewBinding = Monosyne.MVC.IDataViewBinding;
using TableModel = BB.Features.Infra.TableModel<BB.Features.PickPack.Album.ViewModels.StageViewModelBase>;

namespace BB.Features.PickPack.Commands
{
    internal class SetupAlbumCommand : ISetupAlbumCommand
    {
        private readonly IPickPackDataContext _context;
        private readonly IPickPackViewsFactory _viewsFactory;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IAlbumViewsCache _viewsCache;
        private readonly IThreadEnvironment _threadEnvironment;
        
        public SetupAlbumCommand(IPickPackDataContext context, 
            IPickPackViewsFactory viewsFactory, 
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IAlbumViewsCache viewsCache,
            IThreadEnvironment threadEnvironment)
        {
            _context = context;
            _viewsFactory = viewsFactory;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _viewsCache = viewsCache;
            _threadEnvironment = threadEnvironment;
        }

        public async Task<IOperationResult> SetupAlbumAsync(IMinigameView minigameView, CancellationToken token)
        {
            var viewsOperation = await SetupViewsCacheAsync(token);
            if (viewsOperation.IsCancelled || token.IsCancellationRequested)
                return OperationResult.Cancelled;
                        
            // The binding is built through MarshalAndAwaitAsync, with default(IDataViewBinding)
            // passed alongside. If the token fired meanwhile, the new binding is disposed because
            // it was never handed to the album.
            var binding = await _threadEnvironment.MarshalAndAwaitAsync(CreateBinding, token, default(IDataViewBinding));
            if (token.IsCancellationRequested)
            {
                binding.DisposeIfNotNull();
                return OperationResult.Cancelled;
            }

            // Scrolling is blocked and stage content is hidden right after initialization;
            // OpenAlbumAsync later shows the content and unblocks scrolling.
            minigameView.Album.InitializeComponent(_context.Config.AlbumScaling, binding, CreateAlbumTableModel(), _context.Config.StageHeights);
            minigameView.Album.BlockScrolling();
            minigameView.Album.HideStagesContent(false);
            return OperationResult.Completed;
        }

        public async Task<IOperationResult> SetupViewsCacheAsync(CancellationToken token)
        {
            // For performance reasons, we need to cache some of the views here.
            var createRewardViewsOperation = await ViewsSetHelper.CreateAllOrDisposeAsync(_context.Stages.Select(s => new ViewFactoryFlow<IStageRewardView>(() => _viewsFactory.CreateStageRewardsViewAsync(_context.ThemeName, token), token, "Setup stage rewards view")
                .WithTask(v => _setupRewardsComponentCommand.ExecuteAsync(v.RewardsComponent, s.Rewards, token)).RunAsync()), token);
            // Each reward view's rewards component is filled with its stage's rewards inside its
            // flow, before this result is returned.
            if (createRewardViewsOperation.IsCancelled)
                return OperationResult.Cancelled;

            // Cache all stage views
            var rewardsViews = new Dictionary<int, IStageRewardView>();
            // Views are read by index in the same order as _context.Stages, so position i belongs
            // to stage i. Dictionary.Add throws if two stages share an Id.
            for (var i = 0; i < _context.Stages.Count; i++)
                rewardsViews.Add(_context.Stages[i].Id, createRewardViewsOperation.Result.Views[i]);

            // Sticker views are created across all stages in stage order and then in each stage's
            // Stickers.Values order, and each gets its icon, rarity, name and collected state.
            // They are matched back below by flattening the same collections again: stages with 3
            // and 2 stickers give five views, indices 0–2 for the first stage and 3–4 for the
            // second.
            var createViewsOperation = await ViewsSetHelper.CreateAllOrDisposeAsync(_context.Stages.SelectMany(stage =>
                stage.Stickers.Values.Select(sticker => new ViewFactoryFlow<IAlbumStickerView>(() => _viewsFactory.CreateAlbumStickerViewAsync(stage.Id, _context.ThemeName, token), token, $"Setup sticker card ({sticker.Id})")
                    .WithSubItem(() => _viewsFactory.CreateStickerIconViewAsync(sticker.Id, _context.ThemeName, token), (v, i) => v.AddIcon(i))
                    .WithVoid(v => v.SetRarity(sticker.Rarity))
                    .WithVoid(v => v.SetName(sticker.Name))
                    .WithVoid(v => v.SetType(sticker.IsCollected))
                    .RunAsync())), token);
            if (createViewsOperation.IsCancelled)
            {
                // The reward views already exist, so they are disposed here; nothing has been put
                // in the cache yet.
                createRewardViewsOperation.Result.Dispose();
                return OperationResult.Cancelled;
            }

            var stickers = _context.Stages.SelectMany(stage => stage.Stickers.Values).ToArray();
            var stickersViews = new Dictionary<int, IAlbumStickerView>();
            // Dictionary.Add throws if the same sticker Id appears twice, including across stages.
            for (var i = 0; i < stickers.Length; i++)
                stickersViews.Add(stickers[i].Id, createViewsOperation.Result.Views[i]);

            _viewsCache.StageRewardsViews = rewardsViews;
            _viewsCache.StickerViews = stickersViews;
            return OperationResult.Completed;
        }
        
        /// <summary>
        /// Rows run from the top of the album down. The last stage becomes the top row, inner
        /// stages follow in descending order and the first stage is the bottom row. For stages
        /// s0..s3 the list is Top(s3), Middle(s2), Middle(s1), Bottom(s0); with two stages the
        /// middle loop runs zero times.
        /// </summary>
        private TableModel CreateAlbumTableModel()
        {
            var stages = _context.Stages;
            if (stages.IsNullOrEmpty()) // Just to be safe. Should never be true
                return new TableModel(0, 0, Array.Empty<StageViewModelBase>());

            var viewModels = new List<StageViewModelBase>(stages.Count);
            //TopStageViewModel
            viewModels.Add(new TopStageViewModel(stages.Last()));
                
            //MiddleStageViewModels
            for (var i = stages.Count - 2; i >= 1; i--)
                viewModels.Add(new MiddleStageViewModel(stages[i]));

            //BottomStageViewModel
            viewModels.Add(new BottomStageViewModel(stages.First()));

            return new TableModel(viewModels.Count, 1, viewModels.ToArray());
        }

        /// <summary>
        /// Maps each stage view-model type to the factory that creates its view for the current
        /// theme. SetupAlbumAsync runs it through MarshalAndAwaitAsync.
        /// </summary>
        private IDataViewBinding CreateBinding()
        {
            return new TableNodeBindingBuilder()
                .Add<TopStageViewModel, TopStageView>(() => _viewsFactory.CreateTopStageView(_context.ThemeName), 1)
                .Add<MiddleStageViewModel, MiddleStageView>(() => _viewsFactory.CreateMiddleStageView(_context.ThemeName), 2)
                .Add<BottomStageViewModel, BottomStageView>(() => _viewsFactory.CreateBottomStageView(_context.ThemeName), 1)
                .Build();
        }
    }
}
