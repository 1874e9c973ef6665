/*
 * Declares the presenter of the collection pass inventory widget. It starts asynchronously into a
 * placeholder container within a view context, and can be stopped, shown or hidden. It reports
 * whether the widget is active and raises an event when that state changes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Features.CollectionPass.InventoryWidget
{
    public interface ICollectionPassInventoryWidgetPresenter
    {
        event Action WidgetStateChanged;
        
        bool IsWidgetActive { get; }

        Task StartAsync(
            ContainerNode widgetPh,
            IViewContext viewContext,
            CancellationToken cancellationToken);

        void Stop();
        
        void ShowWidget();
        
        void HideWidget();
    }
}
