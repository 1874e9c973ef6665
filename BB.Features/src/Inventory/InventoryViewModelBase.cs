/*
 * View model base that adds only a resource path string.
 */
using BB.Features.Infra;

namespace BB.Features.Inventory
{
    public class InventoryViewModelBase : ViewModelBase
    {
        public string ResourcePath;
    }
}
