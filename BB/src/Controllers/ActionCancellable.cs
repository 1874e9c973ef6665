/*
 * Wraps a delegate as a cancellable item: Cancel runs the stored function and returns its result,
 * and NavigationTag holds a label, empty by default.
 */
using System;

namespace BB.Controllers
{
    public class ActionCancellable : ICancallable
    {
        private readonly Func<CancelResult> _action;

        public ActionCancellable(Func<CancelResult> action, string tag = "")
        {
            _action = action;
            NavigationTag = tag;
        }

        public string NavigationTag { get; set; }

        public CancelResult Cancel()
        {
            return _action();
        }
    }
}
