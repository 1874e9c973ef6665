/*
 * Converted action: its kind, its description and the data matching that kind, which
 * UiActionsBuilder casts according to Type.
 */
using System;

namespace BB.Features.UiActions.Models
{
    public class UiActionModel
    {
        public readonly UiActionType Type;
        public readonly String Description;
        public readonly UiActionDataModel Data;

        public UiActionModel(UiActionType type, string description,UiActionDataModel data)
        {
            Type = type;
            Description = description;
            Data = data;
        }

        /// <summary>
        /// Shared instance with null Data for DTOs that fail conversion; UiActionsBuilder returns
        /// an empty action for it without reading Data.
        /// </summary>
        public static readonly UiActionModel EmptyModel = new UiActionModel(UiActionType.EmptyInterval, "Empty action", null);
    }
}
