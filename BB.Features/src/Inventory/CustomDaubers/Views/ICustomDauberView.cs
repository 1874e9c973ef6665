/*
 * A content view with string ResourceTag and Id values and a settable Color.
 */
using System;
using BB.Assets;
using Monosyne;

namespace BB.Features.Inventory.CustomDaubers.Views
{
    public interface ICustomDauberView : IContentView
    {
        String ResourceTag { get; }
        Color Color { get; set; }
        String Id { get; }
    }
}
