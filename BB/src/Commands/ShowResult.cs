using Core;

namespace BB.Commands
{
    /// <summary>
    /// Outcome of IShowPopupCommand.ShowAsync: the view's result and the view's type name.
    /// </summary>
    public class ShowResult<T>
    {
        public readonly OperationResult<T> Result;
        public readonly string ViewName;

        public ShowResult(OperationResult<T> result, string viewName)
        {
            Result = result;
            ViewName = viewName;
        }

        /// <summary>
        /// Only a view that hid with a result can be handled; a dismissed or cancelled show cannot.
        /// </summary>
        public bool CanHandle => Result.IsCompleted;
    }
}
