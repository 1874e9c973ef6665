/*
 * Base popup that reports a single result through the Closing event and tracks its show and hide
 * transitions. Input is blocked from Showing to Showed and from Hiding to Hid. The task from
 * WaitUntilShowedAsync completes at Showed and is replaced at Hiding, so a later wait targets the
 * next show. Closing cancels CloseToken and then raises Closing with either a value or an empty
 * result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.MonosyneExt;
using Core;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Assets
{
    public class Popup<T> : UiControl, IContentViewWithResult<T>
    {
        private readonly CancellationTokenSource _closeTokenSource = new CancellationTokenSource();
        private TaskCompletionSource<Unit> _showedTaskCompletionSource;

        protected Popup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            // Back is handled by default: Cancel closes the popup with an empty result unless a
            // subclass calls IgnoreBackButton.
            HandleBackButton();
            _showedTaskCompletionSource = new TaskCompletionSource<Unit>();
        }

        protected CancellationToken CloseToken => _closeTokenSource.Token;

        public string NavigationTag => "Popup";

        /// <summary>
        /// The scene a popup names for itself (the friends centre's view does); nothing reads it here.
        /// </summary>
        public virtual string AssetName => null;

        protected CancelResult CancelResult { get; private set; }

        public event Action<OperationResult<T>> Closing = t => { };

        public void Showing()
        {
            Content.BlockEvents = true;
            OnShowing();
        }

        public void Showed()
        {
            // TrySetResult means a second Showed without a Hiding in between does not throw.
            _showedTaskCompletionSource.TrySetResult(Unit.Nothing);
            Content.BlockEvents = false;
            OnShowed();
        }

        public void Hiding()
        {
            _showedTaskCompletionSource = new TaskCompletionSource<Unit>();
            Content.BlockEvents = true;
            OnHiding();
        }

        public void Hid()
        {
            Content.BlockEvents = false;
            OnHid();
        }

        public CancelResult Cancel()
        {
            return OnBackButton();
        }

        public void DoClose(T result)
        {
            Close(new OperationResult<T>(result));
        }

        public Task WaitUntilShowedAsync()
        {
            return _showedTaskCompletionSource.Task;
        }

        protected void HandleCloseButton(AbstractButtonNode button)
        {
            button.Clicked += () => { Close(new OperationResult<T>()); };
        }

        protected void HandleCloseButton(AbstractButtonNode button, T status)
        {
            button.Clicked += () => { Close(new OperationResult<T>(status)); };
        }

        private void Close(OperationResult<T> result)
        {
            // CloseToken is cancelled before Closing fires, so work tied to it stops before
            // listeners react. Later closes raise Closing again.
            _closeTokenSource.Cancel();
            Closing(result);
        }

        protected void HandleEnterKey(AbstractButtonNode button)
        {
            button.AddEnterKeyHandler();
        }

        protected void IgnoreBackButton()
        {
            CancelResult = CancelResult.None;
        }

        protected void HandleBackButton()
        {
            CancelResult = CancelResult.Back;
        }

        /// <summary>
        /// The CancelResult is returned so the caller knows whether the back press was handled;
        /// with None the popup stays open.
        /// </summary>
        protected virtual CancelResult OnBackButton()
        {
            if (CancelResult != CancelResult.None)
                Close(new OperationResult<T>());
            return CancelResult;
        }

        protected virtual void OnShowing()
        {
        }

        protected virtual void OnShowed()
        {
        }

        protected virtual void OnHiding()
        {
        }

        protected virtual void OnHid()
        {
        }
    }
}
