/*
 * Explanation video settings: skin and file names, whether the video and its tooltip show at
 * start, and an int tooltip timeout.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class ExplanationVideoDto
    {
        public string skin_name;

        public string file_name;

        public bool show_on_start;
        
        public bool tooltip_show_on_start;

        public int tooltip_timeout;
    }
}
