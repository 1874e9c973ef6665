/*
 * Slot for a level item; three Setup overloads set a description, the icon and silhouette views,
 * or both, and the slot opens and closes asynchronously.
 */
namespace BB.Features.HiddenObjects.Minigame.Level.Components
{
    using System.Threading.Tasks;
    using BB.Assets;

    internal interface IHiddenObjectsSlotComponent
    {
        void Setup(string description);
        
        void Setup(IContentView iconView, IContentView silhouetteView, string description);

        void Setup(IContentView iconView, IContentView silhouetteView);

        Task OpenAsync();

        Task CloseAsync();
    }
}
