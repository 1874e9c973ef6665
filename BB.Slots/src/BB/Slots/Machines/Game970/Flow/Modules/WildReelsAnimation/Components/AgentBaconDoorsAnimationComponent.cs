/*
 * Moves the doors and piggy nodes of the wild-reels animation view into holder containers on the
 * apparatus back group and switches music around them. AttachScene first clears any earlier
 * attachment. It then fades out the current spin or bonus music and starts the mystery track.
 * RemoveScene restores the music only when the doors node is attached, then detaches both nodes.
 * Disposal removes the scene before disposing the view.
 */
using BB.MonosyneExt;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Slots.Machines.Game970.Flow.Modules.WildReelsAnimation.Views;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Components;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Machines.Game970.Flow.Modules.WildReelsAnimation.Components
{
    internal class AgentBaconDoorsAnimationComponent : WildReelsAnimationComponent<AgentBaconDoorsAnimationView>
    {
        private const string DoorsContainerId = "doors_holder";
        private const string PiggyContainerId = "piggy_holder";
        
        private const string MysteryMusicId = "mystery_music";
        
        private readonly IMachineSoundModel _soundModel;
        private readonly ISlotStateProvider _slotStateProvider;
        
        public AgentBaconDoorsAnimationComponent(ISlotViewsFactory slotSceneFactory, IMachineSoundModel soundModel, 
            ISlotStateProvider slotStateProvider) : base(slotSceneFactory)
        {
            _soundModel = soundModel;
            _slotStateProvider = slotStateProvider;
        }

        public AgentBaconDoorsAnimationView GetBonusFeature()
        {
            return View;
        }

        public override void AttachScene(IApparatus apparatus)
        {
            // Detaching first keeps a repeated AttachScene from leaving nodes in their old
            // holders, and it restores the music before it is faded again below.
            RemoveScene();
            
            GetCurrentMusic().FadeOut();
            var mysterySound = GetMysteryMusic();
            mysterySound.Stop();
            mysterySound.FadeIn();

            var doorsHolder = apparatus.BackGroup.Container.FindById<ContainerNode>(DoorsContainerId);
            // If a holder is not found, the null-conditional call skips it and that node stays
            // detached.
            doorsHolder?.AddChild(View.DoorsNode);
            
            var piggyHolder = apparatus.BackGroup.Container.FindById<ContainerNode>(PiggyContainerId);
            piggyHolder?.AddChild(View.PiggyNode);
        }

        public override void RemoveScene()
        {
            // Music is switched back only while the doors node is attached, so calling RemoveScene
            // with nothing attached leaves the music alone.
            if (View.DoorsNode.HasParent())
            {
                GetCurrentMusic().FadeIn();
                GetMysteryMusic().FadeOut();
                View.DoorsNode.RemoveFromParent(ComponentRemoveMode.None);
            }

            if (View.PiggyNode.HasParent())
            {
                View.PiggyNode.RemoveFromParent(ComponentRemoveMode.None);
            }
        }

        protected ISlotSound GetMysteryMusic()
        {
            return _soundModel.GetCustomSound(MysteryMusicId);
        }

        protected ISlotSound GetCurrentMusic()
        {
            // The track is chosen at call time: bonus music while bonus spins are active, spin
            // music otherwise.
            return _slotStateProvider.BonusSpins.IsActive ? _soundModel.GetBonusMusic() : _soundModel.GetSpinMusic();
        }

        protected override void OnDispose()
        {
            RemoveScene();
            // The nodes are detached from their holders before the view that owns them is
            // disposed.
            View.Dispose();
        }
    }
}
