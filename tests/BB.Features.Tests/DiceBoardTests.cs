/*
 * Checks the dice board's communication and movement path. DiceCommunicationService, over a stub
 * server, turns the board data and one roll answer into models. The board data builds a multiboard
 * context. The roll's single step then has its pre-actions and post-actions run, in order, through
 * the movement handler built on that context, with the context's movement state read after each
 * action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Dice.Common.Actions.Movement;
using BB.Features.Dice.Common.Movement;
using BB.Features.Dice.Communication;
using BB.Features.Dice.Communication.Api;
using BB.Features.Dice.Communication.Converters;
using BB.Features.Dice.Communication.Dtos;
using BB.Features.Dice.Communication.Dtos.GetData;
using BB.Features.Dice.Communication.Dtos.Roll;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Multiboard.Data;
using BB.Features.ErrorHandling;
using BB.Features.Rewards.Converters;
using BB.Features.SaveUpGame;
using Newtonsoft.Json;
using Xunit;

namespace BB.Features.Tests
{
    public class DiceBoardTests
    {
        /// <summary>The dice server's answers: the board game's data and one roll.</summary>
        private class Server : IDiceApi
        {
            /// <summary>
            /// The hash the roll was sent with, so the test can check that the service passes it on
            /// unchanged.
            /// </summary>
            public string RolledWithHash;

            /// <summary>
            /// Board data parsed from relaxed JSON, with unquoted names and single-quoted strings,
            /// which Newtonsoft accepts. It has id 5, configuration hash "hash-1", 3 rolls in
            /// inventory and the meeple on tile 0.
            /// </summary>
            public Task<GetDataResponse> GetDataAsync(int diceId) => Task.FromResult(JsonConvert.DeserializeObject<GetDataResponse>(@"{
                id: 5, themeName: 'farm', endDate: 1900000000, completionType: 0, status: 1,
                inventory: { rolls: 3 }, tutorial: {},
                progress: { currentTileIndex: 0, bar: {}, lap: {}, mission: {}, missionsStates: [] },
                configuration: { configurationHash: 'hash-1', missions: [], board: { tiles: [] }, diceEventData: { rewards: [] } } }"));

            public Task<RollDiceResponse> RollAsync(int diceId, string configurationHash, bool isAutoRoll)
            {
                RolledWithHash = configurationHash;
                // A successful roll of 4 with 2 rolls left, and one step to tile 4 that starts
                // moving forward before it and stops after it; the widget's reward lists are
                // empty.
                return Task.FromResult(new RollDiceResponse
                {
                    status = SaveUpGameStatus.Success, rollResult = 4, rolls = 2,
                    widgetProgress = new WidgetDataDto { currentMissionRewards = new RewardDto[0], lastMissionRewards = new RewardDto[0] },
                    steps = new[]
                    {
                        new StepDto
                        {
                            destinationTileIndex = 4,
                            preActions = new[] { new StepActionDto { type = StepActionType.StartMoveForward } },
                            postActions = new[] { new StepActionDto { type = StepActionType.StopMoveForward } }
                        }
                    }
                });
            }

            /// <summary>
            /// Closing and boosters are not on this path.
            /// </summary>
            public Task<DiceCloseResponse> CloseAsync(int diceId) => throw new NotSupportedException();
            public Task<DiceBoosterResponse> TriggerBoosterAsync(int diceId) => throw new NotSupportedException();
        }

        [Fact]
        public async Task A_roll_of_the_servers_answer_moves_the_meeple_through_the_movement_handler()
        {
            var server = new Server();
            // Every call of the factory gives a new strategy builder, all of whose collaborators
            // are null, as are most of the converter's.
            IDiceCommunicationService service = new DiceCommunicationService(
                () => new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()),
                server, new DiceConverter(null, new RewardConverter(null, null, null)));

            // The result of the data call builds the context that the movement handler changes.
            var data = await service.GetDataAsync(5, null, CancellationToken.None);
            var context = new MultiboardMinigameContext(data.Result, null, SaveUpGameSource.FeaturedDock);
            // Rolls with the same hash that the data carried.
            var roll = await service.RollAsync(MinigameCompletionType.Multiboard, 5, "hash-1", false, null, CancellationToken.None);

            // The operation result must be completed, and its model must carry the server's roll,
            // remaining rolls and single step.
            Assert.True(roll.IsCompleted);
            Assert.Equal("hash-1", server.RolledWithHash);
            Assert.Equal(4, roll.Result.RollResult);
            Assert.Equal(2, roll.Result.Rolls);
            var step = Assert.Single(roll.Result.Steps);
            Assert.Equal(4, step.DestinationTileIndex);

            // The movement handler as the board composes it records the direction of each step's actions.
            IMovementActionHandler movement = new MovementActionHandler(context);
            var states = new List<MovementState>();
            // Pre-actions run before post-actions, and the state is read after each one, so the
            // list records the sequence of states.
            foreach (var action in step.PreActions.Concat(step.PostActions))
            {
                await movement.HandleAsync(action, null, null, null, CancellationToken.None);
                states.Add(context.MovementState);
            }

            // The start action sets the moving-forward state, and the stop action then replaces
            // it.
            Assert.Equal(new[] { MovementState.StartMoveForward, MovementState.StopMoveForward }, states);
        }
    }
}
