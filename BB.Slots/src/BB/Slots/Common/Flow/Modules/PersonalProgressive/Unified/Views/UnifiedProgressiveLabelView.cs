/*
 * Represents one labelled entry, keyed by an id, that holds the widgets the factory builds from
 * its content and two state controls. One control switches between an active and a disabled look,
 * and the other plays an update animation. Widgets are looked up by type, with a throwing and a
 * non-throwing lookup.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
    internal class UnifiedProgressiveLabelView : UnifiedProgressiveWidgetView, IUnifiedProgressiveLabelView
    {
        private readonly IUnifiedProgressiveWidgetView[] _widgets;
        private readonly IControlComponentHolder _stateControl;
        private readonly IControlComponentHolder _updateControl;

        public UnifiedProgressiveLabelView(
            string id,
            ContainerNode content,
            IUnifiedProgressiveWidgetViewsFactory widgetViewsFactory)
            : base(content)
        {
            Id = id;
            // ToArray runs the factory once here, so later lookups scan a fixed set.
            _widgets = widgetViewsFactory.CreateWidgets(content).ToArray();
            _stateControl = content.FindById<IControlComponentHolder>("label_state");
            _updateControl = content.FindById<IControlComponentHolder>("label_update");
        }

        public string Id { get; }

        public void Toggle(bool isActive)
        {
            _stateControl.ToStateSafe(isActive ? "default" : "dis");
        }

        public Task PlayUpdateAsync()
        {
            // A null task from the control is replaced by a completed one, so callers can always
            // await the result.
            return _updateControl.ToStateSafeAsync("anim") ?? Task.CompletedTask;
        }

        public TView GetWidget<TView>()
            where TView : class, IUnifiedProgressiveWidgetView
        {
            // First throws InvalidOperationException when no widget of that type exists;
            // TryGetWidget suits widgets that may be absent.
            return _widgets.OfType<TView>().First();
        }

        public bool TryGetWidget<TView>(out TView widget)
            where TView : class, IUnifiedProgressiveWidgetView
        {
            widget = _widgets.OfType<TView>().FirstOrDefault();
            return widget != null;
        }
    }
}
