/*
 * Builds a status view from an already converted PrsDetailsModel, so conversion from the dto has
 * to happen before this call.
 */
using BB.Features.BlitzyFortune.Modules.PrsStatus.Communication.Model;

namespace BB.Features.BlitzyFortune.Modules.PrsStatus.Views
{
    internal interface IPrsStatusViewFactory
    {
        IPrsStatusView CreatePrsStatusView (
            PrsDetailsModel prsDetails);
    }
}
