/*
 * Summary view for one ingredient reward; it is set up from a reward and an ingredient path, and
 * can show instantly or after a delay level.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using Monosyne;

namespace BB.Features.Chef.External.RoomModule.RoundSummary.Views;

public interface IChefIngredientSummaryView : IContentView
{
    Task ShowWithDelayAsync(int delayLevel);
    Task HideAsync();
    void ShowInstant();
    /// <summary>
    /// Supplies an IFramePulse to the view from outside.
    /// </summary>
    void WithFramePulse(IFramePulse framePulse);

    void Setup(RewardModel reward, string ingredientPath);
}
