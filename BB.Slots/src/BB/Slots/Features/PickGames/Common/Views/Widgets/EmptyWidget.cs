/*
 * Widget that shows nothing: SetValue and Dispose do nothing, and UpdateValueAsync returns an
 * already completed task.
 */
namespace BB.Slots.Features.PickGames.Common.Views.Widgets
{
    using System.Threading.Tasks;

    using Core.Utils;

    public class EmptyWidget<TValue> : IPickGameWidget<TValue>
    {
        public void SetValue(TValue value)
        {
        }

        public Task UpdateValueAsync(TValue value)
        {
            return TaskUtils.CompletedTask;
        }

        public void Dispose()
        {
        }
    }
}
