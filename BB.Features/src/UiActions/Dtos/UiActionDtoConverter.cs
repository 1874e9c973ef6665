/*
 * Turns action DTOs into UiActionModel trees: the type string picks the kind, the data is checked
 * for the fields that kind needs, and group kinds convert their children recursively. Unknown
 * types become empty-interval models after a warning, and structurally broken ones become the
 * shared EmptyModel after an error is logged, so a bad node does not stop its siblings from
 * converting.
 */
using System;
using BB.Features.UiActions.Models;
using BB.Logging;
using BB.Utils;

namespace BB.Features.UiActions.Dtos
{
    public class UiActionDtoConverter : IUiActionDtoConverter
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("UiActionDtoConverter", LogCategory.ClientServerContracts);

        public UiActionModel Convert(UiActionDto dto)
        {
            // Unknown types map to EmptyInterval, whose data creation cannot fail, so they keep
            // their own description but carry an empty data model.
            var type = GetUiActionType(dto);
            if (!TryCreateDataModel(type, dto, out var model))
            {
                // A broken node is replaced by the shared EmptyModel, so its own description is
                // dropped and its Data is null.
                return UiActionModel.EmptyModel;
            }

            return new UiActionModel(type, dto.description, model);
        }

        /// <summary>
        /// Returns false only for structural errors. An empty children array is valid and yields an
        /// action with no children. For Parallel, Sequence and Func, a missing dto.data is a
        /// structural error.
        /// </summary>
        private bool TryCreateDataModel(UiActionType type, UiActionDto dto, out UiActionDataModel model)
        {
            model = new UiActionDataModel();
            var success = true;
            switch (type)
            {
                case UiActionType.ParallelInterval:
                    if (dto.data?.children == null)
                    {
                        Log.Error(LogCategory.ClientServerContracts, "ActionDataDto has broken structure. Children == " +
                                                                     "null, action: " + dto.description +
                                                                     ". Empty action will be created.");
                        success = false;
                    }
                    else
                    {
                        // Each child goes through Convert, so a broken child becomes an empty
                        // entry in place and the group keeps its length: three children where the
                        // middle one is a parallel group with null children yield three models,
                        // the middle one EmptyModel.
                        model = new ParallelIntervalUiActionDataModel(dto.data.children.SelectArray(child => Convert(child)));
                    }
                    break;
                case UiActionType.SequenceInterval:
                    if (dto.data?.children == null)
                    {
                        Log.Error(LogCategory.ClientServerContracts, "ActionDataDto has broken structure. Children == " +
                                                                     "null, action: " + dto.description +
                                                                     ". Empty action will be created.");
                        success = false;
                    }
                    else
                    {
                        model = new SequenceIntervalUiActionDataModel(dto.data.children.SelectArray(child => Convert(child)));
                    }
                    break;
                case UiActionType.FuncInterval:
                    // An empty tag counts as missing too; paramsJson is not checked and may be
                    // null.
                    if (string.IsNullOrEmpty(dto.data?.bindingTag))
                    {
                        Log.Error(LogCategory.ClientServerContracts, "Func action doesn't have bindingTag. Action " +
                                                                     "cannot be used. " +
                                                                     "Action: " + dto.description +
                                                                     ". Empty action will be created.");
                        success = false;
                    }
                    else
                    {
                        model = new FuncIntervalUiActionDataModel(dto.data.bindingTag, dto.data.paramsJson);
                    }
                    break;
                case UiActionType.EmptyInterval:
                    // No data is read for empty actions; a fresh base data model is still
                    // assigned.
                    model = new UiActionDataModel();
                    break;
            }

            return success;
        }

        private static UiActionType GetUiActionType(UiActionDto dto)
        {
            // Matching is exact and case-sensitive; a null type matches no case and also falls
            // through to EmptyInterval.
            switch (dto.type)
            {
                case "FuncInterval":
                    return UiActionType.FuncInterval;
                case "ParallelInterval":
                    return UiActionType.ParallelInterval;
                case "SequenceInterval":
                    return UiActionType.SequenceInterval;
            }

            Log.Warn($"UiActions doesn't support action by type {dto.type}, action: {dto.description}. Empty " +
                     $"action will be created.");
            return UiActionType.EmptyInterval;
        }
    }
}
