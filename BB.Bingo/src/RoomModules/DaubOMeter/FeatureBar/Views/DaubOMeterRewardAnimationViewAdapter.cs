/*
 * Makes a reward animation view usable as a rewards-table item. Show, Hide, ShowStatic, ShowEmpty
 * and the async show and hide are forwarded unchanged, and the wrapped view's content is exposed
 * as the adapter's own.
 */
namespace BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views
{
    using System.Threading.Tasks;

    using BB.Assets;

    using ContentSystem.Scenes;

    using Monosyne.Scene.V3;

    internal class DaubOMeterRewardAnimationViewAdapter : ContentViewBase, IDaubOMeterRewardsTableItemView
    {
        private readonly IDaubOMeterRewardAnimationView _view;

        public DaubOMeterRewardAnimationViewAdapter(IDaubOMeterRewardAnimationView view)
            => _view = view;

        /// <summary>
        /// The table adds this content node as a child, so it must be the wrapped view's node.
        /// </summary>
        public override ContainerNode Content => _view.Content;

        public void Show() => _view.Show();
        public void Hide() => _view.Hide();

        public void ShowStatic() => _view.ShowStatic();

        public void ShowEmpty() => _view.ShowEmpty();

        public Task ShowAsync() => _view.ShowAsync();
        public Task HideAsync() => _view.HideAsync();

        /// <summary>
        /// The adapter owns the wrapped view: disposing the adapter disposes that view before the
        /// base cleanup.
        /// </summary>
        protected override void OnDispose()
        {
            _view.Dispose();
            base.OnDispose();
        }
    }
}
