/*
 * Album component contract. It is initialised with a scaling config, a data binding, a table model
 * and a stage height, and is refreshed with stage models. It scrolls, blocks scrolling, shows or
 * hides stage content, and runs the opening, closing and completion transitions as tasks.
 */
using BB.Features.Infra;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Album.ViewModels;
using BB.Features.PickPack.Views;
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Generic;

namespace BB.Features.PickPack.Album
{
    internal interface IAlbumComponent : IDisposable
    {
        bool IsOpened { get; }

        void InitializeComponent(AlbumScalingConfig scalingConfig, Monosyne.MVC.IDataViewBinding binding, TableModel<StageViewModelBase> tableModel, float stageHeight);

        void UpdateData(IReadOnlyList<StageModel> tableModel);

        void ScrollToStage(int stage);

        void BlockScrolling();

        void UnblockScrolling();

        void ShowStagesContent();

        void HideStagesContent(bool animated);

        /// <summary>
        /// All three times are in milliseconds: a wait before scrolling, the scroll itself, and the
        /// animation.
        /// </summary>
        Task StartCompleteAnimationAsync(int delayBeforeScrollingMs, int scrollDurationMs, int animationDurationMs, CancellationToken token);

        Task ScrollToBottomAsync();

        Task FinishAlbumOpeningTransitionAsync(CancellationToken token);

        Task StartAlbumClosingTransitionAsync(CancellationToken token);
    }
}
