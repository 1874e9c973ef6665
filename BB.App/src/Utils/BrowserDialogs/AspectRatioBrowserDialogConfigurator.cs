/*
 * Sizes a browser dialog to a fixed aspect ratio inside the screen area left by system panels and
 * centres it. The longer side decides which dimension scales.
 */
using Browser.Ng.Dialogs;
using Browser.Ng.Models;
using System;

namespace BB.App.Utils.BrowserDialogs
{
    public class AspectRatioBrowserDialogConfigurator : IBrowserDialogConfigurator
    {
        private readonly float _aspectRatio;
        private readonly float _browserToScreenRatio;

        public AspectRatioBrowserDialogConfigurator(float aspectRatio, float browserToScreenRatio)
        {
            _aspectRatio = aspectRatio;
            _browserToScreenRatio = browserToScreenRatio;
        }

        public void Configure(IBrowserDialog dialog)
        {
            Size size = dialog.MaxSizeWithoutSystemPanels;

            float width;
            float height;
            // Landscape: 2000x1000, ratio 0.9, aspect 1.5 gives height 900, width 1350. Otherwise
            // (square included): 1000x2000, ratio 0.9, aspect 0.5 gives width 900, height 1800.
            if (size.Width > size.Height)
            {
                height = size.Height * _browserToScreenRatio;
                width = height * _aspectRatio;
            }
            else
            {
                width = size.Width * _browserToScreenRatio;
                height = width / _aspectRatio;
            }

            // Offsets centre the box, e.g. (2000-1350)/2 = 325; they are clamped at 0 when the box
            // is larger, but width and height are not reduced.
            dialog.Bounds = new Rectangle((float)Math.Max((size.Width - width) / 2, 0), (float)Math.Max((size.Height - height) / 2, 0), width, height);
        }
    }
}
