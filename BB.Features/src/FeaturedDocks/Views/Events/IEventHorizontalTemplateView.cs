namespace BB.Features.FeaturedDocks.Views.Events
{
    /// <summary>
    /// The horizontal event template, used on smaller cards.
    /// </summary>
    public interface IEventHorizontalTemplateView : IEventTemplateView
    {
    }
}
