using BB.Features.Store.Models;

namespace BB.Features.Store.MainPopup.Views.Components
{
    /// <summary>
    ///  Provide interface of component, which animates tab header
    /// </summary>
    public interface IPrsIndicatorComponent
    {
        /// <summary>
        /// Shows the tab header indicator from the model given.
        /// </summary>
        void Show(TabPrsIndicatorModel tabPrsIndicatorModel);
        void Hide();
        /// <summary>
        /// Pauses the rotation without hiding the indicator, so Resume can carry on from the same
        /// state.
        /// </summary>
        void PauseRotateAnimation();
        void ResumeRotateAnimation();
    }
}
