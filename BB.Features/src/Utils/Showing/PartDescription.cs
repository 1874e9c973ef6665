/*
 * Turns a typed animation, either task-returning or synchronous, into a function that accepts any
 * content view and returns a task. A view of another type is skipped with an already completed
 * task.
 */
using BB.Assets;
using System.Threading.Tasks;
using System;

namespace BB.Features.Utils.Showing
{
    public class PartDescription
    {
        /// <summary>
        /// Takes an object-typed function; delegate contravariance lets it be stored in the
        /// IContentView-typed property.
        /// </summary>
        public PartDescription(Func<object, Task> animateFunc)
        {
            AnimateFunc = animateFunc;
        }

        public Func<IContentView, Task> AnimateFunc { get; }

        public static PartDescription ForAsyncFunc<TPopupView>(Func<TPopupView, Task> animateFunc)
        {
            return new PartDescription(v => WrapAnimationAsync(v, animateFunc));
        }

        public static PartDescription ForAction<TPopupView>(Action<TPopupView> animateFunc)
        {
            return new PartDescription(v => WrapActionAsync(v, animateFunc));
        }

        private static Task WrapActionAsync<TPopupView>(object arg, Action<TPopupView> animateFunc)
        {
            // A null view or one that is not a TPopupView fails this test, so nothing runs.
            if (arg is TPopupView tPopupView)
            {
                animateFunc.Invoke(tPopupView);
            }

            // The action has already run synchronously by the time this completed task is
            // returned.
            return Task.CompletedTask;
        }

        private static Task WrapAnimationAsync<TPopupView>(object arg, Func<TPopupView, Task> animateFunc)
        {
            if (arg is TPopupView tPopupView)
            {
                return animateFunc.Invoke(tPopupView);
            }

            return Task.CompletedTask;
        }
    }
}
