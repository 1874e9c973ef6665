/*
 * Initialize takes a top layer container; BringOnTop returns an IDisposable for each node.
 */
using Monosyne.Scene.V3;
using System;

namespace BB.Features.BlitzyFortune.Views.Common
{
    internal interface IBlitzyFortuneTopLayerManager
    {
        void Initialize(ContainerNode topLayerNode);
        IDisposable BringOnTop(AbstractNode node);
    }
}
