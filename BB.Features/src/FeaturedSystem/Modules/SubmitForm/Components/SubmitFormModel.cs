/*
 * Holds the form's parameter values keyed by field alias. UpdateParameter overwrites a value and
 * raises Updated with the alias, while AddParameter keeps the first value for a key and raises
 * nothing; ResetParameters swaps in a new empty dictionary.
 */
using System;
using System.Collections.Generic;

namespace BB.Features.FeaturedSystem.Modules.SubmitForm.Components
{
    public class SubmitFormModel
    {
        private Dictionary<string, string> _parameters;
        public IReadOnlyDictionary<string, string> Parameters => _parameters;

        public SubmitFormModel()
        {
            ResetParameters();
        }

        public void UpdateParameter(string alias, string text)
        {
            _parameters[alias] = text;
            Updated.Invoke(alias);
        }

        public void AddParameter(string key, string value)
        {
            if (!_parameters.ContainsKey(key))
            {
                _parameters.Add(key, value);
            }
        }

        public void ResetParameters()
        {
            _parameters = new Dictionary<string, string>();
        }

        /// <summary>
        /// Starts with an empty delegate so Invoke needs no null check.
        /// </summary>
        public event Action<string> Updated = delegate { };
    }
}
