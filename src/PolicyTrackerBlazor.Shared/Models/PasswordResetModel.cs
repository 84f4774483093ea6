/*
 * Holds the data for resetting a password. Data-annotation attributes validate both password
 * fields, and the model also carries the account and invite-link GUIDs.
 */
using System.ComponentModel.DataAnnotations;

namespace PolicyTrackerBlazor.Shared.Models;

public class PasswordResetModel
{
    /// <summary>
    /// Each of the four alternatives checks for one three-class combination drawn from uppercase,
    /// lowercase, digit and symbol. A password therefore needs at least three of the four classes.
    /// For example, "Abcdefg1" has uppercase, lowercase and a digit, so it matches.
    /// </summary>
    const string PasswordRegex = @"^((?=.*[A-Z])(?=.*[a-z])(?=.*\d)|(?=.*[a-z])(?=.*\d)(?=.*[$%&!@#^*()~`,<.>;:?|_+=\/\-\\\[\]\{\}])|(?=.*[A-Z])(?=.*\d)(?=.*[$%&!@#^*()~`,<.>;:?|_+=\/\-\\\[\]\{\}])|(?=.*[A-Z])(?=.*[a-z])(?=.*[$%&!@#^*()~`,<.>;:?|_+=\/\-\\\[\]\{\}])).{8,50}$";

    [Required(ErrorMessage = "New Password is required.")]
    [RegularExpression(PasswordRegex,
        ErrorMessage = "Passwords must be 8 to 20 characters in length and have 3 of the 4 conditions listed above.")]
    [StringLength(16, MinimumLength = 8)]
    [DataType(DataType.Password)]
    public string NewPassword { get; set; }

    [Required(ErrorMessage = "Verify Password is required.")]
    [Compare(nameof(NewPassword), ErrorMessage = "The new password and verify password do not match.")]
    [RegularExpression(PasswordRegex,
        ErrorMessage = "Passwords must be 8 to 20 characters in length and have 3 of the 4 conditions listed above.")]
    [StringLength(16, MinimumLength = 8)]
    [DataType(DataType.Password)]
    public string VerifyNewPassword { get; set; }

    public Guid AccountGuid { get; set; }

    public Guid InviteLinkGuid { get; set; }
}
