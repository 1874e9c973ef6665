/*
 * Three indicator texts, copied unchanged into a TabPrsIndicatorModel by ToModel.
 */
namespace BB.Features.Store.Communication.Dtos
{
    public class PrsIndicatorDto
    {
        public string indicator_text;
        public string indicator_comment_text;
        public string additional_indicator_text;
    }
}
