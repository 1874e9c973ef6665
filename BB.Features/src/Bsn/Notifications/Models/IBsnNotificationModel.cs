namespace BB.Features.Bsn.Notifications.Models
{
    /// <summary>
    /// Marks the data of a friends network notice; the notice view is chosen by its runtime type.
    /// </summary>
    public interface IBsnNotificationModel
    {
    }
}
