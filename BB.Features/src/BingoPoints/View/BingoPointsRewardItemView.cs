using System;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

// ReSharper disable InconsistentNaming
#pragma warning disable 67

namespace BB.Features.BingoPoints.View
{
    /// <summary>
    /// Controller for bag view item
    /// 5 bags pear bingo point page
    /// </summary>
    public class BingoPointsRewardItemView
    {
        /// <summary>
        /// The empty default handler lets ItemClicked be raised without a null check.
        /// </summary>
        public event Action<int> ItemClicked = _ => { };

        private readonly AbstractTextRendererNode _rewardText;
        private readonly AbstractButtonNode _item;

        /// <summary>
        /// The id is captured in the click handler, so every click reports the bag it was built
        /// for.
        /// </summary>
        public BingoPointsRewardItemView(int id, AbstractButtonNode item)
        {
            // Throws at construction if the bag prefab lacks a "result" text node.
            _rewardText = item.FindByIdAndVerify<AbstractTextRendererNode>("result");
            item.Clicked += () =>
            {
                ItemClicked(id);
            };
            _item = item;
        }

        /// <summary>
        /// Marks bag as remaining (not collected yet)
        /// result will be masked with reward
        /// </summary>
        public void MarkAsInactive()
        {
            _item.ToState("dis");
        }

        /// <summary>
        /// Marks bag as  available to collect
        /// result will be masked with reward
        /// </summary>
        public void MarkAsActive()
        {
            _item.ToState("up");
        }

        /// <summary>
        /// Plays the "win" state animation
        /// </summary>
        public Task ShowCollectionAnimationAsync()
        {
            // The returned task completes when the "win" state transition ends, which lets callers
            // play bags one after another.
            return _item.ToStateAsync("win");
        }

        /// <summary>
        /// Marks bag as collected
        /// </summary>
        public void MarkAsCollected()
        {
            _item.ToState("static_dis");
        }

        /// <summary>
        /// Sets ruby reward text
        /// </summary>
        /// <param name="reward"></param>
        public void SetRewardText(long reward)
        {
            _rewardText.SetText(reward.ToString());
        }

        /// <summary>
        /// Blocks button clicking
        /// </summary>
        public void DisableButton()
        {
            _item.Disabled = true;
        }

        /// <summary>
        /// Unblocks button cliaking
        /// </summary>
        public void EnableButton()
        {
            _item.Disabled = false;
        }
    }
}
