/*
 * Exposes a Changed event that carries two long values.
 */
namespace BB.Features.User.Inventory
{
    public interface IWidgetEventProducer
    {
        #region Public Events

        event System.Action<long, long> Changed;

        #endregion
    }
}
