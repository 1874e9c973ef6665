/*
 * Adapts the shared purchase-cards view to the tips view contract. Tip text and tip-box show/hide
 * go to the view's tip nodes, while content, ownership and disposal state are read straight from
 * the wrapped view. The tip box button's click is subscribed in the constructor and re-raised as
 * TipClicked. Dispose only removes that subscription and does not dispose the wrapped view.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views;
using BB.Bingo.RoomBasis.PreGameRack.WaitRack.Views;
using BB.MonosyneExt;
using Core.Utils;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.Info
{
    internal sealed class TipsViewProxy : ITipsView
    {
        private readonly IPurchaseCardsView _view;

        /// <summary>
        /// Starts with an empty handler, so raising it with no subscribers never hits a null
        /// delegate.
        /// </summary>
        public event Action TipClicked = () => { };

        public TipsViewProxy(IPurchaseCardsView view)
        {
            _view = view;
            _view.TipBoxButton.Clicked += OnTipBoxButtonClicked;
        }

        public Monosyne.Scene.V3.ContainerNode Content
        {
            get => _view.Content;
        }

        public void SetText(string tip)
        {
            _view.TipTextNode.SetText(tip);
        }

        public void ShowTipBox()
        {
            _view.ShowTipBox();
        }

        /// <summary>
        /// Hiding is synchronous on the view, so the returned task is already complete.
        /// </summary>
        public Task HideTipBoxAsync()
        {
            _view.HideTipBox();
            return TaskUtils.CompletedTask;
        }

        public T AddOwnership<T>(T obj) where T : IDisposable
        {
            return _view.AddOwnership(obj);
        }

        public T RemoveOwnership<T>(T obj) where T : IDisposable
        {
            return _view.RemoveOwnership(obj);
        }

        public bool IsDisposed => _view.IsDisposed;

        public void Dispose()
        {
            _view.TipBoxButton.Clicked -= OnTipBoxButtonClicked;
        }

        private void OnTipBoxButtonClicked()
        {
            TipClicked();
        }
    }
}
