/*
 * Drives one Bingo90 card cell from its button node. Two state holders are switched by name: one
 * for the background and one for the text. This gives the cell its default, daubed ("empty"),
 * blank and bingo-daub looks. CellBackgroundChanged and ChangeCellTextToBingoRequested let
 * listeners follow background changes and bingo colour requests. Ownership calls are forwarded to
 * the button. Highlighting does nothing in this cell type.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.Bingo90.Card.Views
{
    internal class Bingo90CardCellView : CardCellViewBase, IBingo90CardCellView
    {
        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event Action<Bingo90CellBackgroundStyle> CellBackgroundChanged = (a) => { };
        public event Action<Monosyne.Color> ChangeCellTextToBingoRequested = (a) => { };
        private readonly IControlComponentHolder _textStylesStates;
        private readonly IControlComponentHolder _backgroundStates;
        private readonly AbstractNode _bingoDauberBackground;

        public Bingo90CardCellView(
            AbstractButtonNode button,
            IControlComponentHolder textStylesStates,
            Size dauberSize,
            IControlComponentHolder backgroundStates
        ) : base(button, textStylesStates, dauberSize)
        {
            _textStylesStates = textStylesStates;
            _backgroundStates = backgroundStates;
            // The "bg" child of the button is resolved once here. ShowBingoDauberAnimationAsync
            // later tints it.
            _bingoDauberBackground = button.FindByIdAndVerify<AbstractNode>("bg");
        }

        public T AddOwnership<T>(T obj) where T : IDisposable => Button.AddOwnership(obj);

        public T RemoveOwnership<T>(T obj) where T : IDisposable => Button.RemoveOwnership(obj);

        public override Task HighlightAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public override void ResetHighlight()
        {
        }

        /// <summary>
        /// Daubing switches the background to "empty" before raising the event with the matching
        /// style. The daub text is queued last.
        /// </summary>
        public override void OnDaubActivating(bool isValidDaub) {
            _backgroundStates.ToState("empty");
            CellBackgroundChanged(Bingo90CellBackgroundStyle.Empty);
            QueueDaubText();
        }

        /// <summary>
        /// This mirrors OnDaubActivating: the background returns to "default", listeners are told,
        /// and the queued daub text is dequeued.
        /// </summary>
        public override void OnDaubDeactivating()
        {
            _backgroundStates.ToState("default");
            CellBackgroundChanged(Bingo90CellBackgroundStyle.Default);
            DeQueueDaubText();
        }

        /// <summary>
        /// This sets only the background and text states and raises no event. SetupCells calls it
        /// for hidden cells.
        /// </summary>
        public void SetBlankState()
        {
            _backgroundStates.ToState("blank");
            _textStylesStates.ToState("blank_icon");
        }

        /// <summary>
        /// The order here is: tint "bg" with the dauber colour, remove the dauber, and notify
        /// listeners. After that the task from the "bingo_daub" text state change is returned for
        /// the caller to await.
        /// </summary>
        public Task ShowBingoDauberAnimationAsync(Monosyne.Color dauberColor) {
            _bingoDauberBackground.TransformModel.Color = dauberColor;
            RemoveDauber();
            ChangeCellTextToBingoRequested(dauberColor);
            return _textStylesStates.ToStateAsync("bingo_daub");
        }
    }
}
