namespace BB.Features.FeaturedSystem.Actions.Model
{
    public class CloseAction : ActionModel
    {
        /// <summary>
        /// Single shared instance; the private constructor stops other copies.
        /// </summary>
        public static readonly CloseAction Default = new CloseAction();

        private CloseAction() : base(ActionType.Close)
        {
        }
    }
}
