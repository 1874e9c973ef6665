/*
 * Size and progress of a pyramid bar.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PyramidProgressBarDto
    {
        public int size;
        public int progress;
    }
}
