/*
 * A reward animation overlay that can cover a given node and can be shown or hidden at once,
 * statically, empty or with animation.
 */
using BB.Assets;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views
{
    interface IDaubOMeterRewardAnimationView : IContentView
    {
        void Cover(AbstractNode node);
        void Show();
        void Hide();

        void ShowStatic();
        void ShowEmpty();

        Task ShowAsync();
        Task HideAsync();
    }
}
