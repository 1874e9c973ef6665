namespace BB.Features.FeaturedDocks.Views.Events
{
    /// <summary>
    /// The vertical event template, used on large and full page cards.
    /// </summary>
    public interface IEventVerticalTemplateView : IEventTemplateView
    {
    }
}
