/*
 * Builds the pair of actions that move a fish view from its current parent into a destination
 * node. The start action launches a linear move on the fish node's frame pulse and returns without
 * waiting. A shared WaitAction links it to the end action, which waits for the move to finish,
 * then transfers ownership of the fish view and reparents its node while keeping its on-screen
 * position.
 */
using Monosyne.Actions;
using Monosyne.Scene.V3;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Views
{
    internal class CollectFishRewardAnimationFactory : ICollectFishRewardAnimationFactory
    {
        public (AbstractAction start, AbstractAction waitSet) GetNewFishSwimsToCorrectPositionAnimation(
            IOrdinaryFishView fishView, 
            ContainerNode destinationNode,
            float duration
        )
        {
            var fishNode = fishView.Content;
            // Read now rather than when the action runs, so the move starts from wherever the fish
            // was attached at build time.
            var fishNodeParent = fishNode.Parent;

            // Shared by both returned actions, and its Skip flag is the only signal that lets the
            // end sequence continue.
            var waitAction = new WaitAction();

            var startSwimAction = new FuncAction(() =>
            {
                // Created inside the start action, so each run of it builds and starts a fresh
                // move.
                var swimAction = new LinearMoveFromToObjectAction(
                    fishNode,
                    fishNodeParent,
                    destinationNode,
                    duration
                );

                void OnSwimDone()
                {
                    // Unsubscribing first keeps the handler to one run per move.
                    swimAction.Done -= OnSwimDone;
                    waitAction.Skip = true;
                }

                swimAction.Done += OnSwimDone;
                
                swimAction.StartAction(fishNode.GetFramePulse());
            });
            
            var endSwimAction = new Sequence
            (
                waitAction,
                new FuncAction(() =>
                {
                    // Ownership leaves the old parent before the reparent and is added to the
                    // destination afterwards, so the view never has two owners at once.
                    fishNodeParent.RemoveOwnership<IOrdinaryFishView>(fishView);
                    fishNode.SwapParentSavingPosition(destinationNode);
                    destinationNode.AddOwnership(fishView);
                })
            );

            return (startSwimAction, endSwimAction);
        }
    }
}
