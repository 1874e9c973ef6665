/*
 * Builds runnable interval actions from converted action models: groups build their children
 * recursively into parallel or sequence intervals, empty models give the shared empty action, and
 * function models are built by the function registered in the context under their binding tag. A
 * missing registration is reported through the error handler and replaced by the empty action, so
 * one unbound tag does not stop the rest of the tree from building.
 */
using System;
using BB.Commands;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Events;
using BB.Features.UiActions.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.Utils;
using Monosyne.Actions.Interval;

namespace BB.Features.UiActions
{
    public class UiActionsBuilder : IUiActionsBuilder
    {
        private readonly IErrorHandler _errorHandler;

        public UiActionsBuilder(IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public AbstractIntervalAction Build(UiActionModel uiActionModel, ActionsBuildingContext context)
        {
            switch (uiActionModel.Type)
            {
                case UiActionType.EmptyInterval:
                    return EmptyAction.Instance;
                case UiActionType.ParallelInterval:
                {
                    // The cast relies on the converter pairing each Type with its data class; a
                    // model built with other data throws InvalidCastException here.
                    var data = (ParallelIntervalUiActionDataModel)uiActionModel.Data;
                    return new ParallelInterval(data.Children.SelectArray(child=>Build(child, context)));
                }
                case UiActionType.SequenceInterval:
                {
                    var data = (SequenceIntervalUiActionDataModel)uiActionModel.Data;
                    return new SequenceInterval(data.Children.SelectArray(child=>Build(child, context)));
                }
                case UiActionType.FuncInterval:
                    var model = (FuncIntervalUiActionDataModel)uiActionModel.Data;
                    return BuildFuncAction(context.FuncActionsBuilding, model);
                default:
                    // Reached only for a Type value that none of the cases above handles.
                    throw new ArgumentOutOfRangeException("Type", $"There isn't build operation for type {uiActionModel.Type}");
            }
        }

        private AbstractIntervalAction BuildFuncAction(FuncActionsBuildingContext buildingContext, FuncIntervalUiActionDataModel uiActionData)
        {
            if (buildingContext.TryGetRegistration(uiActionData.BindingTag, out var func))
            {
                // The registered function receives the JSON string unchanged and returns the
                // finished action.
                return func(uiActionData.ParamsJson);
            }

            var logText = "Registration is not found for FuncAction " + uiActionData.BindingTag + ". Action will be empty" +
                          " and skipped.";
            var reportableError = new ReportableError(111000, logText);
            if (buildingContext.ErrorContext != null)
            {
                // The error context is attached only when the building context has one.
                reportableError.WithErrorContext(buildingContext.ErrorContext);
            }
            _errorHandler.Handle(reportableError);

            return EmptyAction.Instance;
        }
    }
}
