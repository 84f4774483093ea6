/*
 * Validates a sign-up form: both the user name and the email are required and must be 2 to 50
 * characters long.
 */
using System.ComponentModel.DataAnnotations;

namespace PolicyTrackerBlazor.Shared.Models;

public class SignUpModel
{
    [Required]
    [Display(Name = "UserName")]
    [StringLength(50, MinimumLength = 2, ErrorMessage = "Name must be at least two characters.")]
    public string UserName { get; set; }

    [Required]
    [Display(Name = "Email")]
    [StringLength(50, MinimumLength = 2, ErrorMessage = "Email must be at least two characters.")]
    public string UserEmail { get; set; }
}
