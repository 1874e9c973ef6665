/*
 * Card-level progress bar for Daub and Fill, built over a loaded scene whose "idle_mode" container
 * drives its visual states. Capacity and progress live in the progress bar's numeric range, so
 * Size reads back whatever SetCapacity last set. Scene events "start_fly" and "change_progress"
 * are forwarded as the FlyStarted and ProgressChanged events, while ShowTrace raises FlyFinished
 * itself.
 */
using System;
using System.Threading.Tasks;

using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

using ContentSystem.Scenes;

using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views
{
    internal class DaubAndFillCardBarView : UiControl, IDaubAndFillCardBarView
    {
        private readonly IControlComponentHolder _barStates;
        private readonly ProgressBarNode _progress;
        private readonly AbstractNode _background;

        public int Size => (int)_progress.Numeric.Max;
        public bool IsTraceShown { get; private set; }

        /// <summary>
        /// Events start with empty handlers, so they can be raised without a null check.
        /// </summary>
        public event Action FlyStarted = () => {};
        public event Action FlyFinished = () => {};
        public event Action ProgressChanged = () => {};

        public DaubAndFillCardBarView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _barStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("idle_mode");
            _progress = rootNode.FindByIdAndVerify<ProgressBarNode>("idle_progress");
            _background = rootNode.FindByIdAndVerify<AbstractNode>("bg");

            var idleNode = rootNode.FindByIdAndVerify<ContainerNode>("idle_mode");
            idleNode.AddEventHandler("start_fly", (Event e) => FlyStarted());
            idleNode.AddEventHandler("change_progress", (Event e) => ProgressChanged());
        }

        public void AddProgress(int value)
        {
            // Adds to the current numeric value; callers pass the step size, not an absolute
            // value.
            _progress.Numeric.Value += value;
        }

        public void SetCapacity(int size)
        {
            _progress.Numeric.Max = size;
        }

        public void SetPosition(Vector2D position)
        {
            Content.TransformModel.Position = position;
        }

        public void ShowTrace()
        {
            // Switches state, sets the flag and then raises FlyFinished synchronously, so handlers
            // already see IsTraceShown as true.
            _barStates.ToState("completed");
            IsTraceShown = true;
            FlyFinished();
        }

        public Task ShowIncreaseAsync()
        {
            // Resetting to "default" first lets the "hit" animation replay on consecutive
            // increases.
            _barStates.ToState("default");
            return _barStates.ToStateAsync("hit");
        }

        public Task ShowCompleteAsync()
        {
            return _barStates.ToStateAsync("complete");
        }

        public void SetBackgroundColor(Color color)
        {
            _background.TransformModel.Color = color;
        }
    }
}
