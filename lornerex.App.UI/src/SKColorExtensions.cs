using SkiaSharp;

namespace lornerex.App.UI;


public static class SKColorExtensions
{
    /// <summary>
    /// Creates color with corrected brightness.
    /// </summary>
    /// <param name="color">Color to correct.</param>
    /// <param name="correctionFactor">The brightness correction factor. Must be between -1 and 1. 
    /// Negative values produce darker colors.</param>
    /// <returns>
    /// Corrected <see cref="SKColor"/> structure.
    /// </returns>
    public static SKColor ChangeColorBrightness(this SKColor color, float correctionFactor)
    {
        float   red = color.Red;
        float   green = color.Green;
        float   blue = color.Blue;

        if(correctionFactor < 0)
        {
            // A negative factor scales toward black, so -1 gives zero in every channel.
            correctionFactor = 1 + correctionFactor;
            
            red *= correctionFactor;
            green *= correctionFactor;
            blue *= correctionFactor;
        }
        else
        {
            // A positive factor moves each channel toward 255 by that fraction of the gap.
            red = (255 - red) * correctionFactor + red;
            green = (255 - green) * correctionFactor + green;
            blue = (255 - blue) * correctionFactor + blue;
        }


        // Alpha is kept; factors outside -1..1 would overflow the byte cast.
        return new ((byte)red, (byte)green, (byte)blue, color.Alpha);
    }
}
