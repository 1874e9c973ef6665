/*
 * Keyed view provider for integer ids: the derived class supplies a format string, and GetViewPath
 * inserts the id into it with string.Format, so a format "x/{0}" and id 7 give "x/7".
 */
using BB.Assets;
using BB.Features.Infra;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Inventory
{
    public abstract class InventoryViewProviderBase<TView> : ViewProviderBase<int, TView>, IViewProvider<TView> where TView : class, IContentView
    {
        protected InventoryViewProviderBase(ICreateResourceCommand createResourceCommand, string path) : base(createResourceCommand)
        {
            _path = path;
        }

        protected override string GetViewPath(int id)
        {
            return string.Format(_path, id);
        }
        private readonly string _path;
    }
}
