namespace BB.Features.FeaturedSystem.Actions.Model
{
    public class CloseAction : ActionModel
    {
        /// <summary>
        /// Each component gets its own instance, since each sets its ComponentModel.
        /// </summary>
        internal CloseAction() : base(ActionType.Close)
        {
        }
    }
}
