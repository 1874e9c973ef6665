/*
 * Relays the controller's open and close calls as Opened and Closed events. Each starts with an
 * empty handler, so raising it never meets null.
 */
using System;

namespace BB.Features.Inventory {
    internal class InventoryEventDispatcher : IInventoryEventDispatcher, IInventoryEventNotifier {
        public event Action Opened = delegate {
        };

        public event Action Closed = delegate {
        };

        public void RaiseOpened() {
            Opened();
        }

        public void RaiseClosed() {
            Closed();
        }
    }
}
