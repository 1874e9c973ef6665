/*
 * Registers the achievement round-summary pieces: a round summary states factory bound to its
 * interface, and the view that the achievement state displays as content.
 */
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Achievements.RoundSummary;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.Achievements
{
    public class AchievementsModule : ICompositionModule {
        
        public void Load(ContainerBuilder builder) {
            builder.Register<IRoundSummaryStatesSetFactory, AchievementStateFactory>();
            builder.RegisterContentView<IAchievementStateView, AchievementStateView>();
        }
    }
}
