/*
 * Declares the Lightning view over card selection, which reports the world position of a bundle by
 * index, switches purchase-button highlighting on or off and can be hidden.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using System;

namespace BB.Bingo.RoomModules.Lightning.Bff
{
  internal interface ILightningBffOverCardSelectionView : IContentView, IDisposableOwner, IDisposable
  {
    Vector2D GetBffBundleTargetWorldPosition(int bundleIndex);

    void SwitchOnPurchaseButtonsHighlighting();

    void SwitchOffPurchaseButtonsHighlighting();

    void SetHidden(bool hidden);
  }
}
