/*
 * Presenter over an AbstractNode for the cook, collect and share step. Setup takes a controller, a
 * feed post model and a dish id, and WaitForCollectAsync gives a task to await collection.
 */
namespace BB.Features.Chef.Popup.Main.Dish
{
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.Chef.Popup.Common.Presenters;
    using BB.Features.Feed.Model;
    using Monosyne.Scene.V3;

    internal interface IChefCookCollectSharePresenter : IChefPresenter<AbstractNode>
    {
        void Setup(ControllerBase controller, FeedpostModel feedpostModel, int dishId);
        Task WaitForCollectAsync();
    }
}
