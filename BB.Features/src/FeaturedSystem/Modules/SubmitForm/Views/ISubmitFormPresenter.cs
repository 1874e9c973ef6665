namespace BB.Features.FeaturedSystem.Modules.SubmitForm.Views
{
    /// <summary>
    /// Presents a feature's submit form over its scene node, keeping the form's model and fields in
    /// step.
    /// </summary>
    public interface ISubmitFormPresenter
    {
    }
}
