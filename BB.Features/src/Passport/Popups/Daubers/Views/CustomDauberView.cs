/*
 * A bare UiControl over a dauber scene node that only adds a settable Color property; the
 * constructor forwards its arguments unchanged to the base.
 */
using System.ComponentModel.Design;
using BB.Assets;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Tests;

namespace BB.Features.Passport.Popups.Daubers.Views
{
    public class CustomDauberView : UiControl, ICustomDauberView
    {

        public CustomDauberView(ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode,contentManager)
        {                         
        }

        public Color Color { get; set; }
    }
}
