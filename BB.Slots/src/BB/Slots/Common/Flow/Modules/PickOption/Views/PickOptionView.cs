/*
 * Pick-option popup loaded from the slot popups package. For each option key, WithOptions writes
 * the spin count and the multiplier plus "X!" into the text nodes whose ids end in that key. For
 * example, key 2 with 10 spins at 2x shows "10" and "2X!". It also wires the matching btn_play
 * button to raise Selected with the option's server value, and returns the view so calls can
 * chain.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow.Modules.PickOption.Data;
using BB.Slots.Common.Views;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Flow.Modules.PickOption.Views
{
    [SlotResource(SlotPackages.Popups, "pick_bonus.object")]
    public class PickOptionView : BB.Assets.Popup<Monosyne.Unit>, IPickOptionView
    {
        private PickOptionData _data;

        public PickOptionView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        /// <summary>
        /// Starts with an empty handler, so Invoke does not hit a null delegate when nobody has
        /// subscribed.
        /// </summary>
        public event Action<IPickOptionView, int> Selected = (sender, i) => { };

        public IPickOptionView WithOptions(PickOptionData data)
        {
            _data = data;

            foreach (var pair in data.Options)
            {
                var index = pair.Key;
                
                Content.FindById<AbstractTextRendererNode>($"tf_result{index}").ChangeText(pair.Value.SpinsCount.ToCommaSeparatedString());
                Content.FindById<AbstractTextRendererNode>($"tf_multiplier{index}")
                    .ChangeText(pair.Value.Multiplier.ToCommaSeparatedString() + "X!");
                
                Content.FindById<AbstractButtonNode>($"btn_play{index}").Clicked += () =>
                {
                    Selected.Invoke(this, pair.Value.Value);
                };
            }

            return this;
        }
    }
}
