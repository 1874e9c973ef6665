/*
 * Feature result that carries a controller command next to the finishing feature controller. The
 * constructor throws ArgumentNullException on a null command, so callers with no command use a
 * plain FeatureResult.
 */
using System;
using BB.Commands;
using BB.Controllers;

namespace BB.App.Features
{
    public class CommandResult : FeatureResult
    {
        public readonly IControllerCommand Command;

        public CommandResult(ControllerBase featureController, IControllerCommand command) : base(featureController)
        {
            Command = command ?? throw new ArgumentNullException(nameof(command));
        }
    }
}
