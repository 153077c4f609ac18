/*
 * Checks that a string has the rough shape of an email address.
 */
using System.Text.RegularExpressions;

namespace rennozo.Models.Validation;

public static class RegexUtilities
{
    public static bool IsValidEmail(string email)
    {
        if (string.IsNullOrWhiteSpace(email))
        {
            return false;
        }

        return Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
    }
}
