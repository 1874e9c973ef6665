/*
 * Skin name plus patterns, each a jagged array of square index arrays.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class BingoPatternsDto
    {
        public string skinName;
        public PatternIndexDto[] patterns;
    }

    public class PatternIndexDto
    {
        public int[][] square_indexes;
    }
}
