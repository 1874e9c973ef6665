/*
 * Two shared image resources, each created once by reference with the third constructor argument
 * true and exposed read-only.
 */
using lornerex.App;
using lornerex.App.ReporterEngine;
using SkiaSharp;

namespace Misc
{
    internal static class STO
    {
        public static readonly RES_IMAGE 
            S_bmW = new RES_IMAGE(RES_SOURCE.REF, "GLIFFA_STADTZS_12MMx75MM", true);

        public static readonly RES_IMAGE 
            S_bmH = new RES_IMAGE(RES_SOURCE.REF, "GLIFFA_STADTZS_75MMx12MM", true);
    }
}
