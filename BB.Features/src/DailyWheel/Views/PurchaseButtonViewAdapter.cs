/*
 * Wraps a purchase button view so it can sit in a holder layout as an IContentView. The
 * constructor mounts the button view into the purchase placeholder, forwards visual text changes
 * of its tf_cta label through ButtonTextChanged, and keeps the button node for programmatic
 * clicks. Ownership calls go to the outer Content, while Dispose removes and disposes only the
 * inner button view.
 */
using System;
using BB.Assets;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Components;

namespace BB.Features.DailyWheel.Views
{
    public class PurchaseButtonViewAdapter : IContentView
    {
        public ContainerNode Content { get; }

        /// <summary>
        /// Reflects the wrapped button view's state, not that of the outer Content.
        /// </summary>
        public bool IsDisposed => _purchaseButtonView.IsDisposed;
        
        private readonly IContentView _purchaseButtonView;
        private readonly ButtonNode _purchaseButton;
        private readonly ContainerNode _purchaseButtonHolder;

        /// <summary>
        /// Starts with an empty delegate so raising the event needs no null check.
        /// </summary>
        public event Action<string> ButtonTextChanged = delegate {};

        public PurchaseButtonViewAdapter(ContainerNode content, IContentView purchaseButtonView)
        {
            Content = content;
            
            this._purchaseButtonView = purchaseButtonView;
            this._purchaseButtonHolder = content.FindById<ContainerNode>("purchase_ph");
            this._purchaseButtonHolder.AddChild(this._purchaseButtonView);
            // The lambda is never unsubscribed; it raises ButtonTextChanged with each new visual
            // text.
            this._purchaseButtonView.Content
                .FindById<AbstractTextRendererNode>("tf_cta")
                .TextRenderer.VisualTextChanged += text => ButtonTextChanged(text);
            _purchaseButton = this._purchaseButtonView.Content.FindById<ButtonNode>("button_purchase");
        }

        public void DoClick()
        {
            _purchaseButton.DoClick();
        }

        public T AddOwnership<T>(T obj) where T : IDisposable
        {
            return Content.AddOwnership(obj);
        }

        public T RemoveOwnership<T>(T obj) where T : IDisposable
        {
            return Content.RemoveOwnership(obj);
        }

        /// <summary>
        /// Only the inner view is removed and disposed; the outer Content node is not touched here.
        /// </summary>
        public void Dispose()
        {
            _purchaseButtonHolder.RemoveChild(_purchaseButtonView, ComponentRemoveMode.Dispose);
        }
    }
}
