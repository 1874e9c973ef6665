/*
 * Declares forty-three bitmap resources as static read-only fields. Each field is built from
 * RES_SOURCE.ASSETS, a value returned by a call on a.nj, and a boolean flag. The first twenty
 * fields pass false for the flag, and the remaining twenty-three pass true. Callers read the
 * fields directly, and all of them share the same instances.
 */
using lornerex.App;
using lornerex.App.UI;

namespace lornerex.NorvaBex.App.Resources;

/// <summary>
/// All field initializers run together when the type is initialized, so the first read of any field
/// constructs all forty-three. If any constructor or any a.nj call throws, the exception surfaces
/// as a TypeInitializationException, and every field of the class stays unusable for the rest of
/// the process.
/// </summary>
internal static class Bitmaps
{
    /// <summary>
    /// Bitmap01 through Bitmap20 pass false as the third argument. Static initializers run in
    /// textual order, so the order of these lines is also the order in which the objects are
    /// constructed.
    /// </summary>
    public static readonly RES_BITMAP Bitmap01 = new(RES_SOURCE.ASSETS, a.nj.쮜쯀(), false);
    public static readonly RES_BITMAP Bitmap02 = new(RES_SOURCE.ASSETS, a.nj.쮜쮅(), false);
    public static readonly RES_BITMAP Bitmap03 = new(RES_SOURCE.ASSETS, a.nj.쮜쯟(), false);
    public static readonly RES_BITMAP Bitmap04 = new(RES_SOURCE.ASSETS, a.nj.쮜쯕(), false);
    public static readonly RES_BITMAP Bitmap05 = new(RES_SOURCE.ASSETS, a.nj.쮜쯨(), false);
    public static readonly RES_BITMAP Bitmap06 = new(RES_SOURCE.ASSETS, a.nj.쮜쮍(), false);
    public static readonly RES_BITMAP Bitmap07 = new(RES_SOURCE.ASSETS, a.nj.쮜쮰(), false);
    public static readonly RES_BITMAP Bitmap08 = new(RES_SOURCE.ASSETS, a.nj.쮜쯅(), false);
    public static readonly RES_BITMAP Bitmap09 = new(RES_SOURCE.ASSETS, a.nj.쮜쮑(), false);
    public static readonly RES_BITMAP Bitmap10 = new(RES_SOURCE.ASSETS, a.nj.쮜쮡(), false);
    public static readonly RES_BITMAP Bitmap11 = new(RES_SOURCE.ASSETS, a.nj.쮜쮓(), false);
    public static readonly RES_BITMAP Bitmap12 = new(RES_SOURCE.ASSETS, a.nj.쮜쯵(), false);
    public static readonly RES_BITMAP Bitmap13 = new(RES_SOURCE.ASSETS, a.nj.쮜쮳(), false);
    public static readonly RES_BITMAP Bitmap14 = new(RES_SOURCE.ASSETS, a.nj.쮜쮈(), false);
    public static readonly RES_BITMAP Bitmap15 = new(RES_SOURCE.ASSETS, a.nj.쮜쯽(), false);
    public static readonly RES_BITMAP Bitmap16 = new(RES_SOURCE.ASSETS, a.nj.쮜쯾(), false);
    public static readonly RES_BITMAP Bitmap17 = new(RES_SOURCE.ASSETS, a.nj.쮜쮤(), false);
    public static readonly RES_BITMAP Bitmap18 = new(RES_SOURCE.ASSETS, a.nj.쮜쮽(), false);
    public static readonly RES_BITMAP Bitmap19 = new(RES_SOURCE.ASSETS, a.nj.쮜쯥(), false);
    public static readonly RES_BITMAP Bitmap20 = new(RES_SOURCE.ASSETS, a.nj.쮜쯤(), false);
    /// <summary>
    /// From here through Bitmap43 the third argument is true. Moving a field between the two groups
    /// changes only that flag, not the source or the a.nj value it uses.
    /// </summary>
    public static readonly RES_BITMAP Bitmap21 = new(RES_SOURCE.ASSETS, a.nj.쮜쯌(), true);
    public static readonly RES_BITMAP Bitmap22 = new(RES_SOURCE.ASSETS, a.nj.쮜쯍(), true);
    public static readonly RES_BITMAP Bitmap23 = new(RES_SOURCE.ASSETS, a.nj.쮜쮊(), true);
    public static readonly RES_BITMAP Bitmap24 = new(RES_SOURCE.ASSETS, a.nj.쮜쯉(), true);
    public static readonly RES_BITMAP Bitmap25 = new(RES_SOURCE.ASSETS, a.nj.쮜쮃(), true);
    public static readonly RES_BITMAP Bitmap26 = new(RES_SOURCE.ASSETS, a.nj.쮜쮘(), true);
    public static readonly RES_BITMAP Bitmap27 = new(RES_SOURCE.ASSETS, a.nj.쮜쮼(), true);
    public static readonly RES_BITMAP Bitmap28 = new(RES_SOURCE.ASSETS, a.nj.쮜쯯(), true);
    public static readonly RES_BITMAP Bitmap29 = new(RES_SOURCE.ASSETS, a.nj.쮜쮚(), true);
    public static readonly RES_BITMAP Bitmap30 = new(RES_SOURCE.ASSETS, a.nj.쮜쮎(), true);
    public static readonly RES_BITMAP Bitmap31 = new(RES_SOURCE.ASSETS, a.nj.쮜쯿(), true);
    public static readonly RES_BITMAP Bitmap32 = new(RES_SOURCE.ASSETS, a.nj.쮜쯧(), true);
    public static readonly RES_BITMAP Bitmap33 = new(RES_SOURCE.ASSETS, a.nj.쮜쮖(), true);
    public static readonly RES_BITMAP Bitmap34 = new(RES_SOURCE.ASSETS, a.nj.쮜쮪(), true);
    public static readonly RES_BITMAP Bitmap35 = new(RES_SOURCE.ASSETS, a.nj.쮜쮆(), true);
    public static readonly RES_BITMAP Bitmap36 = new(RES_SOURCE.ASSETS, a.nj.쮜쮏(), true);
    public static readonly RES_BITMAP Bitmap37 = new(RES_SOURCE.ASSETS, a.nj.쮜쯖(), true);
    public static readonly RES_BITMAP Bitmap38 = new(RES_SOURCE.ASSETS, a.nj.쮜쯈(), true);
    public static readonly RES_BITMAP Bitmap39 = new(RES_SOURCE.ASSETS, a.nj.쮜쮠(), true);
    public static readonly RES_BITMAP Bitmap40 = new(RES_SOURCE.ASSETS, a.nj.쮜쯲(), true);
    public static readonly RES_BITMAP Bitmap41 = new(RES_SOURCE.ASSETS, a.nj.쮜쯹(), true);
    public static readonly RES_BITMAP Bitmap42 = new(RES_SOURCE.ASSETS, a.nj.쮜쮧(), true);
    /// <summary>
    /// Because the fields are readonly, each reference is fixed once type initialization finishes
    /// and cannot be reassigned later.
    /// </summary>
    public static readonly RES_BITMAP Bitmap43 = new(RES_SOURCE.ASSETS, a.nj.쮜쮋(), true);
}
