/*
 * Drives a ladder view of LevelsAmount levels with a lights control and optional promo banners.
 * The constructor builds level components from children "item_0" up to "item_{LevelsAmount-1}"
 * and, if a "banners" node exists, banner components from "banner_0" onward. The level actions
 * move a level's draw order to one below the fly-reward layer while they play. Light states are
 * numbered from one, while callers pass zero-based indices.
 */
using System; using System.Collections.Generic; using BB.MonosyneExt.Actions; using BB.MonosyneExt.Utils; using Monosyne.Scene.Components; using Monosyne.Scene.V3; using BB.Assets; using Monosyne.Components; using BB.Bingo.RoomModules.HeartsOrSpades.MiniGame.Views;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Views
{
    internal class HosLadder : IHosLadder
    {
        /// <summary>
        /// Light state names are one-based: index 0 becomes "s_1" and index 2 becomes "s_3".
        /// </summary>
        private const string LightsActivateStateFormat = @"s_{0}";
        private readonly ControlNode _lights;

        private readonly IReadOnlyList<IHosLadderLevel> _levels;
        private readonly IReadOnlyList<IHosLadderBannerComponent> _banners;

        public HosLadder(ContainerNode rootNode, Parameters parameters)
        {
            _lights = rootNode.FindById<ControlNode>(@"lights");
            _levels = CreateLevelsComponents(rootNode, parameters.LevelsAmount, parameters.LevelParameters);

            var bannersHolder = rootNode.FindById<ContainerNode>(@"banners");
            // Without a "banners" node, _banners stays null and ArePromoBannersSupported is false.
            if (bannersHolder != null)
                _banners = CreateBannersComponents(bannersHolder, parameters.LevelsAmount);

            FlyRewardLayer = rootNode.FindById<ContainerNode>(@"fly_reward_ph");
        }

        public ContainerNode FlyRewardLayer { get; }

        public IReadOnlyList<IHosLadderLevel> LevelsViews => _levels;

        public bool ArePromoBannersSupported => _banners != null;

        /// <summary>
        /// Indexes the array directly, so it needs ArePromoBannersSupported to be true and an index
        /// below LevelsAmount.
        /// </summary>
        public IHosLadderBannerComponent GetPromoBanner(int index) =>
            _banners[index];

        public AbstractAction GetActivateLevelAction(int index)
        {
            var levelNode = _levels[index];
            // The draw order is captured when the action is built, not when it runs, and it is
            // restored after the activate animation.
            var initialDrawOrder = levelNode.DrawOrder;

            // For example, with the fly layer at draw order 10 the level plays at 9 and then
            // returns to its captured value.
            return new Sequence(new FuncAction(() =>
                    levelNode.DrawOrder = FlyRewardLayer.DrawOrder - 1, true),
                levelNode.GetActivateAction(),
                new FuncAction(() => levelNode.DrawOrder = initialDrawOrder, true));
        }

        /// <summary>
        /// Unlike activation, the draw order is not restored afterwards, so the won level stays
        /// just below the fly layer.
        /// </summary>
        public AbstractAction GetWinLevelAction(int levelIndex)
        {
            var levelNode = _levels[levelIndex];
            return new Sequence(new FuncAction(() =>
                    levelNode.DrawOrder = FlyRewardLayer.DrawOrder - 1, true),
                levelNode.GetWinAction());
        }

        public void ToLightsWin() => 
            _lights.ToState(@"win");

        /// <summary>
        /// Switches state at once; GetTurnOnLightsAction below is the form that waits for the same
        /// state as an action.
        /// </summary>
        public void TurnOnLights(int index) =>
            _lights.ToState(string.Format(LightsActivateStateFormat, index + 1));

        public AbstractAction GetTurnOnLightsAction(int index) =>
            _lights.ChangeStateAndWait(string.Format(LightsActivateStateFormat, index + 1));

        /// <summary>
        /// Makes one banner per level, so the banner count equals LevelsAmount and index i is
        /// paired with level i.
        /// </summary>
        private static IReadOnlyList<IHosLadderBannerComponent> CreateBannersComponents(ContainerNode rootNode,
            int amount)
        {
            var banners = new IHosLadderBannerComponent[amount];
            for (var i = 0; i < banners.Length; i++)
            {
                var levelHolder = rootNode.FindById<ContainerNode>(string.Format(@"banner_{0}", i));
                banners[i] = new HosLadderBannerComponent(levelHolder);
            }
            return banners;
        }

        /// <summary>
        /// Every level shares the same HosLadderLevel.Parameters instance.
        /// </summary>
        private static IReadOnlyList<IHosLadderLevel> CreateLevelsComponents(ContainerNode rootNode, int amount,
            HosLadderLevel.Parameters levelParameters)
        {
            var levels = new IHosLadderLevel[amount];
            for (var i = 0; i < levels.Length; i++)
            {
                var levelHolder = rootNode.FindById<ContainerNode>(string.Format(@"item_{0}", i));
                levels[i] = new HosLadderLevel(levelHolder, levelParameters);
            }
            return levels;
        }

        public class Parameters
        {
            public readonly int LevelsAmount;
            public readonly HosLadderLevel.Parameters LevelParameters;

            public Parameters(int levelsAmount, HosLadderLevel.Parameters levelParameters)
            {
                LevelsAmount = levelsAmount;
                LevelParameters = levelParameters;
            }
        }
    }
}
