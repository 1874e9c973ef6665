/*
 * Adapts a set of delegates into an IPartBehavior. Each lifecycle call is forwarded to the
 * delegate given at construction, and Canvas exposes the node that the builder wraps next.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.UI.ShowingBehavior
{
    public class PartBehavior : IPartBehavior
    {
        private readonly Action _add;
        private readonly Func<Task> _animateFunc; 
        private readonly Action _endAnimate; 
        private readonly Action _remove;
        private readonly Action _dispose;

        /// <summary>
        /// Shorter form for parts that have no end-of-animation or removal step; EndAnimate and
        /// Remove then do nothing.
        /// </summary>
        public PartBehavior(ContainerNode canvas, Action add, Func<Task> animateFunc, Action dispose)
            : this(canvas, add, animateFunc, null, null, dispose)
        {
        }

        /// <summary>
        /// add, animateFunc and dispose are invoked without a null check, unlike endAnimate and
        /// remove, so those three must be supplied.
        /// </summary>
        public PartBehavior(ContainerNode canvas, Action add, Func<Task> animateFunc, Action endAnimate, Action remove, Action dispose)
        {
            _add = add;
            _animateFunc = animateFunc;
            _endAnimate = endAnimate;
            _remove = remove;
            _dispose = dispose;
            Canvas = canvas;
        }

        public ContainerNode Canvas { get; }

        public void Add()
        {
            _add();
        }

        public Task AnimateAsync()
        {
            return _animateFunc();
        }

        public void EndAnimate()
        {
            _endAnimate?.Invoke();
        }

        public void Remove()
        {
            _remove?.Invoke();
        }

        public void Dispose()
        {
            _dispose();
        }
    }
}
