/*
 * Builds the content of one mini game level from a single node tree: the race progress bar,
 * character, tier, screen, wheel, grand reward, spins counter and boost components. Each component
 * is created once in the constructor and exposed through a read-only property. The view also plays
 * explosions: a small or big explosion view is placed at a world point inside its own placeholder,
 * played, then removed again.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal class ThanksgivingMiniGameContentView 
        : UiControl, IThanksgivingMiniGameContentView
    {
        /// <summary>
        /// Parent containers that hold an explosion only while it plays.
        /// </summary>
        private readonly ContainerNode _smallExplosionPlaceholder;
        private readonly ContainerNode _bigExplosionPlaceholder;

        public ThanksgivingMiniGameContentView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            RaceContent = _rootNode.FindById<ProgressBarNode>("content");
            CharacterComponent = new ThanksgivingCharacterComponent(_rootNode, "user");
            TierComponent = new ThanksgivingTierComponent(_rootNode);
            TierMidgetComponent = new ThanksgivingTierMidgetComponent(_rootNode);
            ScreenComponent = new ThanksgivingScreenComponent(_rootNode);
            // Unlike the other components, the wheel component receives only the "wheel" subtree
            // rather than the whole root.
            WheelComponent = new ThanksgivingMiniGameWheelComponent(rootNode.FindById("wheel"));
            GrandRewardComponent = new ThanksgivingMiniGameGrandRewardComponent(_rootNode);
            SpinsCounterComponent = new ThanksgivingMiniGameSpinsCounterComponent(_rootNode);
            BoostComponent = new ThanksgivingMiniGameBoostComponent(_rootNode);

            _smallExplosionPlaceholder = rootNode.FindById<ContainerNode>("explosion_small_ph");
            _bigExplosionPlaceholder = rootNode.FindById<ContainerNode>("explosion_big_ph");
        }

        public ProgressBarNode RaceContent { get; }

        public IThanksgivingTierComponent TierComponent { get; }

        public IThanksgivingTierMidgetComponent TierMidgetComponent { get; }

        public IThanksgivingCharacterComponent CharacterComponent { get; }

        public IThanksgivingScreenComponent ScreenComponent { get; }

        public IThanksgivingMiniGameWheelComponent WheelComponent { get; }

        public IThanksgivingMiniGameGrandRewardComponent GrandRewardComponent { get; }

        public IThanksgivingMiniGameSpinsCounterComponent SpinsCounterComponent { get; }

        public IThanksgivingMiniGameBoostComponent BoostComponent { get; }

        /// <summary>
        /// Converts the world point into the placeholder's local space before attaching, so the
        /// explosion appears at that world point whatever the placeholder's own transform is.
        /// </summary>
        public async Task ShowSmallExplosionAsync(
            IThanksgivingMiniGameExplosion explosion,
            Vector2D worldPosition)
        {
            explosion.Content.TransformModel.Position = _smallExplosionPlaceholder.CalculateWorldToLocal(worldPosition);
            _smallExplosionPlaceholder.AddChild(explosion);

            // The explosion stays attached only until its play task completes, then it is taken
            // out again.
            await explosion.PlayAsync();

            _smallExplosionPlaceholder.RemoveChild(explosion);
        }

        /// <summary>
        /// Same steps as ShowSmallExplosionAsync, using the big explosion placeholder instead.
        /// </summary>
        public async Task ShowBigExplosionAsync(
            IThanksgivingMiniGameExplosion explosion, 
            Vector2D worldPosition)
        {
            explosion.Content.TransformModel.Position = _bigExplosionPlaceholder.CalculateWorldToLocal(worldPosition);
            _bigExplosionPlaceholder.AddChild(explosion);

            await explosion.PlayAsync();
            
            _bigExplosionPlaceholder.RemoveChild(explosion);
        }
    }
}
