/*
 * Passes each call on to several widgets, so a value set or updated once reaches all of them, in
 * array order for SetValue and Dispose.
 */
namespace BB.Slots.Features.PickGames.Common.Views.Widgets
{
    using System.Linq;
    using System.Threading.Tasks;

    internal class CompositePickGameWidget<TValue> : IPickGameWidget<TValue>
    {
        private readonly IPickGameWidget<TValue>[] _widgets;

        public CompositePickGameWidget(params IPickGameWidget<TValue>[] widgets)
        {
            _widgets = widgets;
        }

        public void SetValue(TValue value)
        {
            foreach (var widget in _widgets)
            {
                widget.SetValue(value);
            }
        }

        public Task UpdateValueAsync(TValue value)
        {
            // Starts every widget's update together and completes when the last one completes.
            // With no widgets, the returned task is already complete.
            return Task.WhenAll(_widgets.Select(w => w.UpdateValueAsync(value)));
        }

        public void Dispose()
        {
            foreach (var widget in _widgets)
            {
                widget.Dispose();
            }
        }
    }
}
