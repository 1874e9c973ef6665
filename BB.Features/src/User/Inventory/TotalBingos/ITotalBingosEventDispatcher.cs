/*
 * Gives a total bingo; Give takes no amount and no id.
 */
namespace BB.Features.User.Inventory.TotalBingos
{
    public interface ITotalBingosEventDispatcher
    {
        #region Public Methods

        void Give();

        #endregion
    }
}
