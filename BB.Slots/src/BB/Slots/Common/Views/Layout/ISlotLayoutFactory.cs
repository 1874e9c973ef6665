namespace BB.Slots.Common.Views.Layout
{
    /// <summary>
    /// Creates the slot layout view and takes no arguments.
    /// </summary>
    public interface ISlotLayoutFactory
    {
        ISlotLayoutView CreateLayout();
    }
}
