/*
 * Carries tuning values for the profile editor: two birthdate scroll settings, the country popup
 * row count, and the email watermark color as separate R, G, B and A bytes.
 */
using Monosyne.Content;

namespace BB.Features.EditProfile.Models
{
    /// <summary>
    /// Model contains configuration from resource
    /// </summary>
    public class EditProfileResourceConfig
    {
        /// <summary>
        /// Preset instance with fixed values for all four settings; each color channel is a byte,
        /// so it ranges 0 to 255.
        /// </summary>
        public static readonly EditProfileResourceConfig Default = new EditProfileResourceConfig
        {
            BirthdateScrollBehaviorAccelEpsilon = 5,
            BirthdateScrollBehaviorDamping = 4,
            EditCountryPopupRowsCount = 3,
            WatermarkEmailVerifyColor = new ColorFormatModel
            {
                R = 0xd1,
                G = 0x3b,
                B = 0x46,
                A = 0xff
            }
        };
            
        public float BirthdateScrollBehaviorAccelEpsilon;
        public float BirthdateScrollBehaviorDamping;
        public int EditCountryPopupRowsCount;
        public ColorFormatModel WatermarkEmailVerifyColor;
    }

    public class ColorFormatModel
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;
    }

}
