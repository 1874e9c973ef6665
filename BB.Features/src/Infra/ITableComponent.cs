/*
 * Table contracts over Monosyne data models: a component with a typed model, a table view with an
 * untyped model, and a paged view that goes to a page number.
 */
namespace BB.Features.Infra
{
    using Monosyne.MVC;

    public interface ITableComponent<TDataModel>
        where TDataModel : IDataModel
    {
        TDataModel TableModel { get; set; }
    }

    public interface ITableView : BB.Assets.IContentView
    {
        IDataModel TableModel { get; set; }
    }

    public interface IPaginalView : ITableView
    {
        void GoToPage(int pageNo);
    }
}
