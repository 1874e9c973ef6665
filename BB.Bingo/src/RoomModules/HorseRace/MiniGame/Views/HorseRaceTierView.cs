/*
 * Loads the race background content and builds every race sub-component over the same root,
 * exposing each one through an interface property. Each component looks up its own named nodes
 * once, in its constructor. The user and bot lanes are two instances of one participant type that
 * differ only by their id.
 */
using BB.Assets;
using ContentSystem.Ioc.Attributes;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Common;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils.Tweeners;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    [Content(Path = "Bingo/Bingo_HorseRace/mini_game/horse_race_bg")]
    internal class HorseRaceTierView : UiControl, IHorseRaceTierView
    {
        public HorseRaceTierView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // _rootNode comes from the UiControl base. The same "content" node is looked up again
            // inside HorseRaceTierComponent to measure the track.
            RaceContent = _rootNode.FindById<ProgressBarNode>("content");
            MovesComponent = new HorseRaceMovesComponent(_rootNode);
            // Only the pages component is scoped to the "bg" subtree, so page culling converts
            // screen points into that node's local space.
            PagesComponent = new HorseRacePagesComponent(_rootNode.FindById<ContainerNode>("bg"));
            UserParticipantComponent = new HorseRaceParticipantComponent(_rootNode, "user");
            BotParticipantComponent = new HorseRaceParticipantComponent(_rootNode, "bot");
            TierComponent = new HorseRaceTierComponent(_rootNode);
            TierMidgetComponent = new HorseRaceTierMidgetComponent(_rootNode);
            ScreenComponent = new HorseRaceScreenComponent(_rootNode);
            PopupsComponent = new HorseRacePopupsComponent(_rootNode);
            TooltipsComponent = new HorseRaceTooltipsComponent(_rootNode);
        }

        public ProgressBarNode RaceContent { get; }

        public IHorseRaceTierComponent TierComponent { get; }

        public IHorseRaceTierMidgetComponent TierMidgetComponent { get; }

        public IHorseRaceParticipantComponent UserParticipantComponent { get; }

        public IHorseRaceParticipantComponent BotParticipantComponent { get; }

        public IHorseRaceMovesComponent MovesComponent { get; }

        public IHorseRacePagesComponent PagesComponent { get; }

        public IHorseRaceScreenComponent ScreenComponent { get; }

        public IHorseRacePopupsComponent PopupsComponent { get; }

        public IHorseRaceTooltipsComponent TooltipsComponent { get; }
    }
}
