/*
 * Holds a person's name parts and contact details. FullName joins the non-empty name parts into
 * one display string.
 */
namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Text;

public class FullName
{
    public string Title { get; set; } = "";
    public string FirstName { get; set; } = "";
    public string Surname { get; set; } = "";

    /// <summary>
    /// The order is Title, Surname, FirstName, with one space only between non-empty parts. Title
    /// "Dr", Surname "Lee", FirstName "" gives "Dr Lee", and all parts empty gives "".
    /// </summary>
    public override string ToString()
    {
        StringBuilder result = new();
        if (!string.IsNullOrEmpty(Title))
        {
            result.Append(Title);
        }
        if (!string.IsNullOrEmpty(Surname))
        {
            if (result.Length > 0)
            {
                result.Append(' ');
            }
            result.Append(Surname);
        }
        if (!string.IsNullOrEmpty(FirstName))
        {
            if (result.Length > 0)
            {
                result.Append(' ');
            }
            result.Append(FirstName);
        }

        return result.ToString();
    }
}

public class PersonalInformation
{
    public FullName FullName { get; set; } = new();
    public DateTime DateOfBirth { get; set; } = DateTime.MinValue;
    public string Email { get; set; } = "";
    public string Phone { get; set; } = "";
}
