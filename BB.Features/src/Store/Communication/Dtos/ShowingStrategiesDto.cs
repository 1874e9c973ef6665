/*
 * Holds the initial and switching UI actions for a tile line.
 */
using BB.Features.UiActions.Dtos;

namespace BB.Features.Store.Communication.Dtos
{
    public class ShowingStrategiesDto
    {
        public UiActionDto initial;
        
        public UiActionDto switching;
    }
}
