namespace BB.Features.User.Models
{
    public enum GenderType
    {
        /// <summary>
        /// Explicit values, with 0 meaning nothing has been chosen yet.
        /// </summary>
        NotSelected = 0,
        Male = 1,
        Female = 2,
        Other = 3,
        /// <summary>
        /// Names of NotSelected that the profile code uses.
        /// </summary>
        None = NotSelected,
        NotSpecified = NotSelected
    }
}
