namespace BB.App.Map.Views.Labels
{
    /// <summary>
    /// The high roller room's label; the map takes it in place of a bonus label.
    /// </summary>
    public interface IHighRollerView : IBonusView
    {
    }
}
