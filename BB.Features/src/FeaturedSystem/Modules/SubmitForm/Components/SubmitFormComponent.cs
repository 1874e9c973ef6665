/*
 * Form component of type Form holding the SubmitFormModel that its presenter fills and its submit
 * action sends.
 */
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Modules.SubmitForm.Components
{
    public class SubmitFormComponent : ComponentModel
    {
        public readonly SubmitFormModel Model;

        public SubmitFormComponent(SubmitFormModel model) : base(ComponentType.Form)
        {
            Model = model;
        }
    }
}
