/*
 * A fish tank view that holds a main fish and a list of ordinary fish, both set through setters.
 * It exposes a container for collect-fish-reward content and one per ordinary fish number. Size
 * and fish count can be set directly or changed through returned animations.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views
{
    internal interface IFishTankView : IContentView
    {
        ContainerNode CollectFishRewardPlaceholder { get; }

        void SetFishTankSize(
            FishTankSize size);

        void SetFishCount(
            int count);

        void SetMainFish(
            IMainFishView mainFishView);

        void SetOrdinaryFishes(
            List<IOrdinaryFishView> ordinaryFishViews);

        IDisposable BringFishToTop();

        ContainerNode GetOrdinaryFishPlaceholder(int fishNumber);

        /// <summary>
        /// Takes both the initial and the new size, so the caller has to know which size the tank
        /// is currently showing.
        /// </summary>
        AbstractAction GetSizeChangeAnimation(
            FishTankSize initialSize,
            FishTankSize newSize);

        (AbstractAction start, AbstractAction waitSet) GetFishCountChangeAnimation(
            int fishCount);
    }
}
