/*
 * Flag enum of resource formats. Png equals Default (0) and DirectX equals SupportsDx (1), so
 * DirectX | Pvr is 3.
 */
using System;

namespace BB.Device
{
    [Flags]
    public enum ResourceFormat
    {
        Default,
        SupportsDx = 1 << 0,
        Png = Default,
        DirectX = SupportsDx,
        Pvr = 1 << 1
    }
}
