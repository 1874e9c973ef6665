/*
 * Wires a form's input fields to its SubmitFormModel and keeps the submit button enabled only
 * while every field passes validation. The constructor clears the model, finds the submit button
 * and each input editor among the sub-components, seeds the model with each field's initial value,
 * and subscribes so each text change updates the model. Each model update raises Updated, which
 * reruns validation over all parameters and sets the button's disabled state and tint.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Modules.DynamicText.Components;
using BB.Features.FeaturedSystem.Modules.SubmitForm.Components;
using Monosyne;
using Monosyne.Glyph;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.FeaturedSystem.Modules.SubmitForm.Views
{
    internal class SubmitFormPresenter : ISubmitFormPresenter
    {
        private readonly SubmitFormModel _model;
        private readonly ButtonNode _submitButton;
        /// <summary>
        /// Per-alias rules collected in the constructor; a field missing from a map has no such
        /// rule.
        /// </summary>
        private readonly Dictionary<string, bool> _requiredFieldMap = new Dictionary<string, bool>();
        private readonly Dictionary<string, Regex> _regexFieldMap = new Dictionary<string, Regex>();

        private static readonly Color DisableColor = new Color(100, 100, 100);
        private static readonly Color EnableColor = Color.White;

        public SubmitFormPresenter(AbstractNode formNode, SubmitFormModel model, ComponentModel[] components)
        {
            _model = model;
            _model.ResetParameters();
            _model.Updated += OnModelUpdated;

            foreach (var component in components)
            {
                // setup button
                if (component.Type == ComponentType.Button && component.Action.Type == BB.Features.FeaturedSystem.Actions.Model.ActionType.SubmitForm)
                {
                    // The button node id is "button_" plus the component name; only a button whose
                    // action is SubmitForm is taken.
                    var buttonNodeId = "button_" + component.Name;
                    _submitButton = formNode.FindById<ButtonNode>(buttonNodeId);
                }
                // setup text input
                else if (component.Type == ComponentType.DynamicText && 
                    component is DynamicTextComponent dynamicTextComponent && dynamicTextComponent.IsInput)
                {
                    var inputText = dynamicTextComponent.InputText;
                    var fieldAlias = inputText.Alias;
                    var fieldText = inputText.InputValue;
                    // AddParameter keeps the first value if two inputs share an alias, while the
                    // required flag and regex of the later input replace the earlier ones.
                    model.AddParameter(inputText.Alias, inputText.InputValue);
                    _requiredFieldMap[fieldAlias] = inputText.IsRequiredField;
                    if (inputText.RegexType != RegexType.None)
                    {
                        _regexFieldMap[fieldAlias] = inputText.ValidationExpression;
                    }

                    // Editors are looked up as "tf_text" inside the "dynamicText_" container,
                    // first as a single-line editor and then as a multi-line one; the text is set
                    // before TextChanged is subscribed.
                    var dynamicTextContainer = formNode.FindById<ContainerNode>("dynamicText_" + component.Name);

                    // editors can be one line or multiline
                    var lineEditor = dynamicTextContainer.FindById<TextLineEditorNode>("tf_text");
                    if (lineEditor != null)
                    {
                        lineEditor.EditableText.Text = fieldText;
                        lineEditor.EditableText.TextChanged += text => model.UpdateParameter(fieldAlias, text);
                    }
                    else
                    {
                        var blockEditor = dynamicTextContainer.FindById<TextBlockEditorNode>("tf_text");
                        if (blockEditor != null)
                        {
                            blockEditor.EditableText.Text = fieldText;
                            blockEditor.EditableText.TextChanged += text => model.UpdateParameter(fieldAlias, text);
                        }
                    }
                }
            }

            // Runs validation once on the initial values, so the button starts disabled if, for
            // example, a required field begins blank.
            OnModelUpdated(string.Empty);
        }

        private void OnModelUpdated(string fieldAlias)
        {
            ValidateModel();
        }

        private void ValidateModel()
        {
            var isValid = true;
            foreach (var parameter in _model.Parameters)
            {
                // Stops at the first failing field, since one failure already makes the whole form
                // invalid.
                isValid &= ValidateField(parameter.Key);
                if (!isValid)
                {
                    break;
                }
            }

            _submitButton.Disabled = !isValid;
            _submitButton.TransformModel.Color = isValid ? EnableColor : DisableColor;
        }
        private bool ValidateField(string field)
        {
            if (_requiredFieldMap.TryGetValue(field, out var isRequired) && isRequired && string.IsNullOrWhiteSpace(_model.Parameters[field]))
            {
                return false;
            }

            // Regex.Match succeeds on a match anywhere in the text, so an unanchored expression
            // does not have to cover the whole value.
            if (_regexFieldMap.TryGetValue(field, out var regex) &&
                !regex.Match(_model.Parameters[field]).Success)
            {
                    return false;
            }

            return true;
        }
    }
}
