/*
 * A named app marketplace that can open its rating page and its update page.
 */
namespace BB.Environment
{
    public interface IApplicationMarketplace
    {
        string Name { get; }

        void OpenRatePage();

        void OpenUpdatePage();
    }
}
