/*
 * Loads the goal view for the theme's current mission, attaches it to the minigame view, fills it
 * from the context's progress bar and then shows it.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Adventure.Factories;
using BB.Features.Dice.Adventure.Views;
using Core;

namespace BB.Features.Dice.Adventure.Commands;

internal class CreateAndSetupGoalCommand : ICreateAndSetupGoalCommand
{
	private readonly IAdventureViewsFactory _adventureViewsFactory;

	private readonly Data.IAdventureMinigameContext _context;

	public CreateAndSetupGoalCommand(IAdventureViewsFactory adventureViewsFactory, Data.IAdventureMinigameContext context)
	{
		_adventureViewsFactory = adventureViewsFactory;
		_context = context;
	}

	public async Task ExecuteAsync(IAdventureMinigameView minigameView, CancellationToken token)
	{
		IOperationResult<IAdventureGoalView> operationResult = await _adventureViewsFactory.CreateGoalViewAsync(_context.ThemeName, _context.CurrentMissionIndex, token);
		// After a cancelled load, minigameView.Goal is left as it was and nothing is shown.
		if (operationResult.IsCancelled)
		{
			return;
		}
		IAdventureGoalView result = operationResult.Result;
		minigameView.Goal = result;
		// Progress is set before ShowAsync, so the goal appears already holding the current min,
		// max and current values.
		result.SetProgress(_context.ProgressBar.Min, _context.ProgressBar.Max, _context.ProgressBar.Current);
		await result.ShowAsync();
	}
}
