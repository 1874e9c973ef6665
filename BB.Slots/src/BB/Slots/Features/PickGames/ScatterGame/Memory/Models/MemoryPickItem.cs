/*
 * Pairs one memory pick's model with its item view, position index and id, and tracks whether the
 * pick is currently shown as revealed. Matching, static display and resetting each set that flag
 * before calling the view, so the flag follows what the view is told to show. MarkAsRevealed sets
 * only the flag and leaves the view alone.
 */
using System;
using System.Threading.Tasks;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Items;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Models
{
    internal class MemoryPickItem : IEquatable<MemoryPickItem>
    {
        private readonly MemoryPickItemModel _model;
        public readonly int Index;
        public readonly string Id;

        public readonly IMemoryScatterItemView View;

        public MemoryPickItemModel Model => _model;

        public PickGameRewardType Type => _model.RewardType;

        public PickRewardModel Reward => _model.RewardModel;

        public bool IsWin => _model.IsWin;
        
        public bool IsRevealed { get; private set; }

        public MemoryPickItem(int index, string id, MemoryPickItemModel model, IMemoryScatterItemView view)
        {
            _model = model;
            Index = index;
            View = view;
            Id = id;
        }

        public void MarkAsRevealed()
        {
            IsRevealed = true;
        }

        public Task MatchAsync()
        {
            IsRevealed = true;
            return View.MatchAsync();
        }

        public Task ResetAsync()
        {
            IsRevealed = false;
            return View.ResetAsync();
        }

        public void Static()
        {
            IsRevealed = true;
            View.Static();
        }

        /// <summary>
        /// Index, id and view are ignored. Because the model's Equals treats all fails as equal,
        /// any two fail items are equal here.
        /// </summary>
        public bool Equals(MemoryPickItem other)
        {
            if (other == null)
            {
                return false;
            }
            return _model.Equals(other._model);
        }

        public bool HasEqualModel(MemoryPickItemModel model)
        {
            return _model.Equals(model);
        }
    }
}
