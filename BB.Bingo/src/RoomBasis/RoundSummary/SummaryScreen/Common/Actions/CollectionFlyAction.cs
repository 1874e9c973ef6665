/*
 * Flies a collection item's content node along the movement legs that RewardFlyActionBase builds,
 * and starts the item view's own start animation alongside the fly. When the fly reports done it
 * plays a collect sound picked by collection type, unless sound was turned off at construction.
 */
using BB.Bingo.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.Room.Common.Sounds;
using BB.Features.City.Models;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions
{
    internal class CollectionFlyAction : RewardFlyActionBase
    {
        private readonly ICollectionFlyRewardView _collectionItemView;
        private readonly bool _shouldPlaySound;
        private readonly CollectionType _collectionType;
        public CollectionFlyAction(ICollectionFlyRewardView collectionView, IRoundSummaryView view,
                                    IBingoRoomSoundsPlayer soundPlayer, MovementParams[] movementParams, CollectionType collectionType, bool shouldPlaySound = true )
            : base (view, soundPlayer, movementParams)
        {
            _collectionItemView = collectionView;
            _shouldPlaySound = shouldPlaySound;
            _collectionType = collectionType;
            // FlyObject has to be set here, before Begin, because the base class builds the move,
            // rotate and scale actions around this node when Begin runs.
            FlyObject = _collectionItemView.Content;
        }
        protected override ContainerNode FlyObject { get; }
        
        public override void Begin()
        {
            base.Begin();
            // This call comes after base.Begin, so the movement sequence is already built and
            // started when the item view begins its own animation.
            _collectionItemView.PlayStartAnimation();
        }
        

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            var finished = base.Update(elapsedtime, lastupdatetime);
            // The sound is tied to the step that returns true. Setting shouldPlaySound to false
            // silences it without changing when the action ends.
            if( finished && _shouldPlaySound )
            {
                // The puzzle type gets its own sound. Every other collection type shares the
                // general "item added" sound.
                var soundId = _collectionType == CollectionType.Puzzle
                    ? "sound_puzzle_collect"
                    : "mc_sfxRoundSummary_CollectionItemAdded";
                SoundPlayer.PlaySound(soundId, false, true, false);
            }
            return finished;
        }
    }
}
