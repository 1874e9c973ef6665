namespace BB.App.Map.Views.Labels
{
    /// <summary>
    /// A ticket label on the map; it only names its placeholder.
    /// </summary>
    public interface ITicketView : ILabelView
    {
    }
}
