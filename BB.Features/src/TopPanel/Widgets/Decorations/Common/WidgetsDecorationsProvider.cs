/*
 * Keeps the latest decorations snapshot received from the server and notifies listeners about each
 * widget whose decorations changed. Collect converts only the first DTO from the enumerator and
 * compares the new snapshot with the previous one. It then raises WidgetDecorationsChanged with
 * the valid decorations of each changed widget. GetWidgetDecorations serves a widget's valid
 * decorations on demand.
 */
using System.Linq;
using BB.Features.Communication;
using BB.Features.TopPanel.Widgets.Decorations.Common.Communication;
using BB.Features.TopPanel.Widgets.Decorations.Common.Converters;
using BB.Features.TopPanel.Widgets.Decorations.Common.Models;
using Core.Events;

namespace BB.Features.TopPanel.Widgets.Decorations.Common
{
    internal class WidgetsDecorationsProvider : IRequestCollector<WidgetsDecorationsDto>, IWidgetsDecorationsProvider
    {
        public EventSource<WidgetDecorationsModel> WidgetDecorationsChanged { get; } =
            new EventSource<WidgetDecorationsModel>();
        
        private readonly IWidgetsDecorationsConverter _widgetsDecorationsConverter;
		
        private WidgetsDecorationsModel _widgetsDecorations;
        
        public WidgetsDecorationsProvider(IWidgetsDecorationsConverter widgetsDecorationsConverter)
        {
            _widgetsDecorationsConverter = widgetsDecorationsConverter;
            // An empty snapshot lets the first Collect comparison and early reads work without
            // null checks.
            _widgetsDecorations = WidgetsDecorationsModel.CreateEmptyModel();
        }
        
        public void Collect(IDataEnumerator<WidgetsDecorationsDto> enumerator)
        {
            var widgetsDecorationsDto = enumerator.Enumerate().FirstOrDefault();
            
            // When no DTO arrives, the old snapshot stays and no events are raised.
            if (widgetsDecorationsDto != null)
            {
                var previousDecorations = _widgetsDecorations;
                
                // The snapshot is replaced before events are raised, so handlers that call
                // GetWidgetDecorations already see the new data.
                _widgetsDecorations = _widgetsDecorationsConverter.Convert(widgetsDecorationsDto);

                _widgetsDecorations.GetWidgetsDecorationsWhereDecorationsChanged(previousDecorations)
                    .ForEach(x => WidgetDecorationsChanged.Raise(x));
            }
        }

        public WidgetDecorationsModel GetWidgetDecorations(WidgetsSupportingDecorations widgetType)
        {
            return _widgetsDecorations.GetValidWidgetDecorations(widgetType);
        }
    }
}
