/*
 * Base view for a cell button: it forwards button clicks, holds the render cover nodes for the
 * dauber and mods, and tracks nested visibility and text style requests. Hide requests for
 * visibility and for text are counted, so each hide needs a matching show, and hidden text
 * overrides daubed text. Subclasses supply what happens when a daub starts or ends and how
 * highlighting works.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Nodes;
using BB.Bingo.Common.Views;
using BB.Features.Inventory.CustomDaubers.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Cell
{
    internal abstract class CardCellViewBase : ICardCellView
    {
        private readonly IControlComponentHolder _textStylesStates;
        /// <summary>
        /// Each hide request enqueues one entry; the button becomes visible again only when the
        /// queue is empty.
        /// </summary>
        private readonly Queue<bool> _invisibilityQueue = new Queue<bool>();

        private ICustomDauberView _currentDauber;
        private uint _hideTextQueueLength;
        private uint _daubTextQueueLength;

        public event Action Clicked = () => { };
        public event Action<CardCellTextStyle> TextStyleChanged = (a) => { };

        protected CardCellViewBase(
            AbstractButtonNode button,
            IControlComponentHolder states,
            Size dauberSize)
        {
            Button = button;
            DauberSize = dauberSize;
            _textStylesStates = states;
            FramePulse = button.FramePulse;
            Button.Clicked += OnClicked;
        }

        public AbstractButtonNode Button { get; }
        public Size DauberSize { get; }

        public RenderNodeColorInfo DaubCoverNode { get; set; }
        public RenderNodeColorInfo ModCoverNode { get; set; }
        public RenderNodeColorInfo StaticModCover { get; set; }

        public IFramePulse FramePulse { get; }

        public bool Visible => Button.Visible;
        public Vector2D WorldPosition => Button.TransformModel.WorldTransform.Position;
        public virtual Vector2D Position => Button.TransformModel.Position;
        public Vector2D LayoutScale { get; set; }

        private bool IsDauberActive => _currentDauber != null;

        public bool Enabled
        {
            get => !Button.Disabled;
            set => Button.Disabled = !value;
        }

        /// <summary>
        /// For example, hide, hide, show leaves the button hidden and a second show makes it
        /// visible; a show with nothing queued sets it visible at once.
        /// </summary>
        public void QueueVisibility(bool visible)
        {
            if (visible)
            {
                if (_invisibilityQueue.Any())
                {
                    _invisibilityQueue.Dequeue();
                }
                if (!_invisibilityQueue.Any())
                {
                    Button.Visible = true;
                }
            }
            else
            {
                _invisibilityQueue.Enqueue(false);
                Button.Visible = false;
            }
        }

        public IControlComponentHolder GetFeatureModView()
        {
            // Returns null when there is no static mod cover or when its node is not a component
            // holder.
            return StaticModCover?.Node as IControlComponentHolder;
        }

        public void Alert(bool isDaubed)
        {
            if (!isDaubed)
            {
                _textStylesStates.ToState("blink_blank");
            }
            else
            {
                _textStylesStates.ToStateSafe("blink_above_dauber");
            }
        }

        public void AlertOff()
        {
            _textStylesStates.ToState("default_text");
        }

        public void ActivateDaub(bool isOccurred, bool isValidDaub)
        {
            // The subclass hook runs first, and an occurred cell then drops its static mod cover.
            OnDaubActivating(isValidDaub);

            // Remove static mod cover if any
            if (isOccurred)
            {
                StaticModCover = null;
            }
        }

        public void DeactivateDaub()
        {
            OnDaubDeactivating();
            // Clears both the current dauber and its cover node.
            RemoveDauber();
        }

        protected void RemoveDauber()
        {
            if (IsDauberActive)
            {
                _currentDauber = null;
            }

            DaubCoverNode = null;
        }

        public abstract void OnDaubActivating(bool isValidDaub);
        public abstract void OnDaubDeactivating();
        public abstract Task HighlightAsync(CancellationToken token);
        public abstract void ResetHighlight();

        /// <summary>
        /// For a value other than the three handled, no state is switched, but TextStyleChanged is
        /// still raised with it.
        /// </summary>
        private void ChangeTextStyle(CardCellTextStyle style)
        {
            switch (style)
            {
                case CardCellTextStyle.Default:
                    _textStylesStates.ToState("default_text");
                    break;

                case CardCellTextStyle.Daubed:
                    _textStylesStates.ToState("daub");
                    break;

                case CardCellTextStyle.Empty:
                    _textStylesStates.ToState("empty");
                    break;
            }

            TextStyleChanged(style);
        }

        public void SetModIdle(IPlayableContentView view)
        {
            // The cover is placed at the button's local Position in white, and the button takes
            // ownership of the content view.
            ModCoverNode = new RenderNodeColorInfo(view.Content, Position, Color.White, view.ResourceTag);
            Button.AddOwnership(view);
        }

        public void SetStaticModIdle(IPlayableContentView view)
        {
            StaticModCover = new RenderNodeColorInfo(view.Content, Position, Color.White, view.ResourceTag);
            Button.AddOwnership(view);
        }

        public void SetDauber(ICustomDauberView view)
        {
            // Unlike the mod covers, the dauber cover takes its color from the dauber view.
            DaubCoverNode = new RenderNodeColorInfo(view.Content, Position, view.Color, view.ResourceTag);
            _currentDauber = view;
        }

        /// <summary>
        /// Text is hidden immediately on every call, and each call must be balanced by
        /// DeQueueHideText.
        /// </summary>
        public void QueueHideText()
        {
            ChangeTextStyle(CardCellTextStyle.Empty);
            _hideTextQueueLength++;
        }

        public void DeQueueHideText()
        {
            if (_hideTextQueueLength == 0)
            {
                return;
            }

            _hideTextQueueLength--;

            // When the last hide is released, the text returns to the daubed style if daub text
            // requests remain, otherwise to default; for example QueueDaubText, QueueHideText,
            // DeQueueHideText ends in Daubed.
            if (_hideTextQueueLength == 0)
            {
                if (_daubTextQueueLength > 0)
                {
                    ChangeTextStyle(CardCellTextStyle.Daubed);
                }
                else
                {
                    ChangeTextStyle(CardCellTextStyle.Default);
                }
            }
        }

        public void QueueDaubText()
        {
            _daubTextQueueLength++;
            // While text is hidden, the daub request is only counted and shows once the hides are
            // released.
            if (_hideTextQueueLength == 0)
            {
                ChangeTextStyle(CardCellTextStyle.Daubed);
            }
        }

        public void DeQueueDaubText()
        {
            // Extra dequeues are ignored, which keeps the unsigned counter at zero instead of
            // wrapping.
            if (_daubTextQueueLength == 0)
            {
                return;
            }

            _daubTextQueueLength--;

            if (_daubTextQueueLength == 0 && _hideTextQueueLength == 0)
            {
                ChangeTextStyle(CardCellTextStyle.Default);
            }
        }

        public void SetText(string text)
        {
            // Sets the text on every text renderer node found under the button.
            Button.FindByType<AbstractTextRendererNode>().ForEach(n => n.SetText(text));
        }

        private void OnClicked()
        {
            Clicked();
        }
    }
}
