/*
 * Lists the three composition modules for the wheel variants: final milestone, regular and golden.
 */
using System.Collections.Generic;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Composition;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Composition;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Composition;
using BB.Features.Composition.Infra;


namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules
{
    internal class WheelsModules : IModules
    {
        public IEnumerable<ICompositionModule> Modules
        {
            get
            {
                // Each read of the property builds a new array with new module instances.
                return new ICompositionModule[]
                {
                    new FinalMilestoneWheelModule(),
                    new RegularWheelModule(),
                    new GoldenWheelModule()
                };
            }
        }
    }
}
