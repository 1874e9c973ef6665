/*
 * Represents one quest entry, tagged by a string, holding the widgets the factory builds from its
 * content. It also holds one control for an active or disabled look and one for an advance
 * animation. The view owns those widgets and disposes them along with itself.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
    internal class UnifiedProgressiveQuestView : UnifiedProgressiveWidgetView, IUnifiedProgressiveQuestView
    {
        private readonly IUnifiedProgressiveWidgetView[] _widgets;
        private readonly IControlComponentHolder _stateControl;
        private readonly IControlComponentHolder _advanceControl;

        public UnifiedProgressiveQuestView(
            string tag,
            ContainerNode content,
            IUnifiedProgressiveWidgetViewsFactory widgetViewsFactory)
            : base(content)
        {
            Tag = tag;
            // ToArray runs the factory once, so lookups and Dispose work on the same fixed set.
            _widgets = widgetViewsFactory.CreateWidgets(content).ToArray();
            _stateControl = content.FindById<IControlComponentHolder>("quest_state");
            _advanceControl = content.FindById<IControlComponentHolder>("quest_advance");
        }

        public string Tag { get; }

        public void Toggle(bool isActive)
        {
            _stateControl.ToStateSafe(isActive ? "default" : "dis");
        }

        public Task PlayAdvanceAsync()
        {
            // A null task from the control becomes a completed one, so callers can always await
            // it.
            return _advanceControl.ToStateSafeAsync("anim") ?? Task.CompletedTask;
        }

        public TView GetWidget<TView>()
            where TView : class, IUnifiedProgressiveWidgetView
        {
            // Throws InvalidOperationException when no widget of the requested type exists.
            return _widgets.OfType<TView>().First();
        }

        public bool TryGetWidget<TView>(out TView widget)
            where TView : class, IUnifiedProgressiveWidgetView
        {
            // Gives the first widget of the type, or false with a null widget when none matches.
            widget = _widgets.OfType<TView>().FirstOrDefault();
            return widget != null;
        }

        public override void Dispose()
        {
            // Each widget is disposed before the base cleanup runs.
            foreach (var widget in _widgets)
            {
                widget.Dispose();
            }

            base.Dispose();
        }
    }
}
