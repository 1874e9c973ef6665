using System;
using System.Linq;
using BB.Bingo.Tests;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Views;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Slots.Machines.Game874.Components;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Xunit;

namespace BB.Slots.Tests
{
    public class JackpotTests
    {
        /// <summary>
        /// Adds a control node with the given id under the parent, with one exclusive state per
        /// name in the order given; the tests later find states by these names.
        /// </summary>
        private static ControlNode Node(ContainerNode parent, string id, params string[] states)
        {
            var node = new ControlNode(parent.Game) { Id = id };
            states.ToList().ForEach(s => node.StateMachine.AddState(new ExclusiveState(s)));
            parent.AddChild(node);
            return node;
        }

        /// <summary>
        /// The jackpot invasion's super meter: an apparatus activated with 15 of 60 points of its
        /// personal progress lights the meter's first glow and plays the progress advance sound.
        /// </summary>
        [Fact]
        public void The_super_meter_plays_the_progress_advance_sound_when_an_apparatus_brings_more_progress()
        {
            var game = new TestGame();
            var slotSounds = new ContainerNode(game);
            var advance = Node(slotSounds, "progress_advance", "play", "stop");
            var sounds = new MachineSoundModel();
            // The sound model is initialized over the node holding "progress_advance", so its
            // sound states are the ones the assertion reads.
            sounds.Initialize(new ContainerNode(game), slotSounds);
            var background = new ControlNode(game);
            var meter = Node(background, "progress_anim", "glow_1", "glow_2", "win");
            // The background group's container is the node holding "progress_anim", which ties
            // this apparatus to the meter under test.
            var apparatus = Defaults<IApparatus>.With(("Id", 1), ("BackGroup", Defaults<IBackgroundGroupView>.With(
                ("Container", background), ("PersonalProgressiveView", Defaults<IPersonalProgressiveView>.Create()))));
            var aggregator = new MachineEventsAggregator();
            var component = new JackpotInvasionSuperMeterBlinkComponent(aggregator,
                Defaults<IPersonalProgressiveV2DataRepository>.With(("HasPersonalProgress", true), ("GetPersonalProgress", new PersonalProgressV2(1, 15, 60, null, null))),
                Defaults<IBettingManager>.With(("ActiveBet", new SpinBet { Index = 1 })), sounds);
            // Initialize, then Start, before the activation is raised.
            component.Initialize();
            component.Start();

            // The assertions follow with no frame or wait in between, so the state changes happen
            // during this call.
            aggregator.ApparatusActivated.Raise(apparatus);

            Assert.True(meter.StateMachine.FindStateById("glow_1").IsActive);
            Assert.True(advance.StateMachine.FindStateById("play").IsActive);
        }

        /// <summary>
        /// A jackpot pod whose bet is not eligible, on a spin that is neither gifted nor a bonus
        /// spin, tells the player the bet is not eligible for the jackpot.
        /// </summary>
        [Fact]
        public void A_pod_not_eligible_on_a_plain_spin_shows_the_not_eligible_text()
        {
            var pod = new ControlNode(new TestGame());
            pod.StateMachine.AddState(new ExclusiveState("default"));
            Node(pod, "tf_win_cont", "default");
            // The text renderer sits under "tf_txt", and the assertion reads its text.
            var fineprint = Node(pod, "tf_txt", "default");
            var text = new TextRendererNode(pod.Game);
            fineprint.AddChild(text);

            new ProgressiveJackpotWidgetView(pod).SetEligibility(JackpotEligibility.NotEligible, isGiftedSpin: false, isBonusSpin: false);

            Assert.Equal("Not eligible for Jackpot", text.TextRenderer.Text);
        }
    }
}
