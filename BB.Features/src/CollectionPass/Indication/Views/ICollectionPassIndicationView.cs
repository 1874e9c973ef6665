/*
 * Declares a view that shows or hides the collection pass indication.
 */
namespace BB.Features.CollectionPass.Indication.Views
{
    public interface ICollectionPassIndicationView
    {
        void ShowPassIndication();
        
        void HidePassIndication();
    }
}
