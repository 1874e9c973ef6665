/*
 * Checks an event name in order (null, empty, leading whitespace or hyphen, longer than 40
 * characters) and throws ArgumentException for the first rule broken. A name that passes every
 * check returns normally.
 */
namespace Facebook.Common
{
    using System;

    public class AppEventValidator
    {
        public void ValidateNameAndThrow(string name)
        {
            if (name == null)
            {
                throw new ArgumentException("Event name should not be null");
            }

            if (name.Length == 0)
            {
                throw new ArgumentException("Event name should not be empty");
            }

            // Index 0 exists here because empty names were already rejected; " buy" and "-buy"
            // both fail.
            if (char.IsWhiteSpace(name, 0) || name[0] == '-')
            {
                throw new ArgumentException("Event name must not have a space or hyphen as the first character");
            }

            if (name.Length > 40)
            {
                throw new ArgumentException("Event names should be 40 characters or less");
            }
        }
    }
}
