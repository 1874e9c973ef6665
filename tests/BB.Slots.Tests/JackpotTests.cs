using System;
using System.Linq;
using System.Reflection;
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
        /// <summary>A part of the machine that answers the named members with the given values, any other with its type's default.</summary>
        public class Answers<T> : DispatchProxy
        {
            private (string Member, object Value)[] _values;

            public static T With(params (string Member, object Value)[] values)
            {
                var proxy = Create<T, Answers<T>>();
                ((Answers<T>) (object) proxy)._values = values;
                return proxy;
            }

            protected override object Invoke(MethodInfo method, object[] args) =>
                _values.FirstOrDefault(v => v.Member == method.Name.Replace("get_", "")).Value
                ?? (method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null);
        }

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
            sounds.Initialize(new ContainerNode(game), slotSounds);
            var background = new ControlNode(game);
            var meter = Node(background, "progress_anim", "glow_1", "glow_2", "win");
            var apparatus = Answers<IApparatus>.With(("Id", 1), ("BackGroup", Answers<IBackgroundGroupView>.With(
                ("Container", background), ("PersonalProgressiveView", Answers<IPersonalProgressiveView>.With()))));
            var aggregator = new MachineEventsAggregator();
            var component = new JackpotInvasionSuperMeterBlinkComponent(aggregator,
                Answers<IPersonalProgressiveV2DataRepository>.With(("HasPersonalProgress", true), ("GetPersonalProgress", new PersonalProgressV2(1, 15, 60, null, null))),
                Answers<IBettingManager>.With(("ActiveBet", new SpinBet { Index = 1 })), sounds);
            component.Initialize();
            component.Start();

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
            var fineprint = Node(pod, "tf_txt", "default");
            var text = new TextRendererNode(pod.Game);
            fineprint.AddChild(text);

            new ProgressiveJackpotWidgetView(pod).SetEligibility(JackpotEligibility.NotEligible, isGiftedSpin: false, isBonusSpin: false);

            Assert.Equal("Not eligible for Jackpot", text.TextRenderer.Text);
        }
    }
}
