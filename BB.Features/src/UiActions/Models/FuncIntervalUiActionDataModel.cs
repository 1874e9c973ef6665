/*
 * Data for a function action: the tag UiActionsBuilder looks up in its registrations, and the JSON
 * parameters handed to the function found under it.
 */
using BB.Commands;
using BB.Features.UiActions.Models;
using BB.Utils;

namespace BB.Features.UiActions.Models
{
    public class FuncIntervalUiActionDataModel : UiActionDataModel
    {
        public readonly string BindingTag;
        public readonly string ParamsJson;

        public FuncIntervalUiActionDataModel(string bindingTag, string paramsJson)
        {
            BindingTag = bindingTag;
            ParamsJson = paramsJson;
        }
    }
}
