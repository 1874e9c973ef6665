namespace BB.Features.Chef.Popup.Common.Events
{
    /// <summary>
    /// Used to register additional back button press action in menu scene.  
    /// </summary>
    public class RegisterBackButtonActionEvent : ChefEvent
    {
        /// <summary>
        /// Shared stateless instance; raise Default instead of creating new ones.
        /// </summary>
        public static readonly RegisterBackButtonActionEvent Default = new RegisterBackButtonActionEvent();
    }
}
