/*
 * Pack controller for packs that are always available. When started, it runs the base start, makes
 * the painters panel available and enables the painters. When stopped, it disables the painters
 * before running the base stop, the reverse of the start order.
 */
using System;
using BB.Features.Coloring.Common.DrawingEditor.Painters.Components;
using BB.Features.Coloring.Common.Models.Palette;
using BB.Features.Coloring.Common.Utils;

namespace BB.Features.Coloring.Common.DrawingEditor.Painters.Controllers
{
    internal class ColoringPaintersAlwaysAvailablePackController : ColoringPaintersPackControllerBase
    {
        public ColoringPaintersAlwaysAvailablePackController(Parameters parameters, ColoringEventAggregator coloringEventAggregator)
            : base(parameters, coloringEventAggregator) { }

        protected override void OnStart()
        {
            base.OnStart();

            PaintersComponent.SetPanelAvailability(true);

            EnablePainters();
        }

        protected override void OnStop()
        {
            DisablePainters(false);
            base.OnStop();
        }

        #region Nested types

        /// <summary>
        /// The constructor accepts only the always-available model type but keeps it in a field
        /// typed as the pack model base, next to what the base parameters receive.
        /// </summary>
        public class Parameters : ParametersBase
        {
            public readonly ColoringPainterPackModelBase AlwaysAvailablePackModel;

            public Parameters(IColoringPaintersComponent paintersComponent,
                ColoringPainterAlwaysAvailablePackModel alwaysAvailablePackModel, Int32 columnsCount)
                : base(paintersComponent, alwaysAvailablePackModel, columnsCount)
            {
                AlwaysAvailablePackModel = alwaysAvailablePackModel;
            }
        }

        #endregion
    }
}
