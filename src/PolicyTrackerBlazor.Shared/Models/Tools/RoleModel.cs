using System.ComponentModel.DataAnnotations;

namespace PolicyTrackerBlazor.Shared.Models.Tools;

/// <summary>
/// *************************This is a Data Layer Model Class used for Validation For Roles***********************************
/// </summary>
public class RoleModel
{
    /// <summary>
    /// 0 means no account type was selected and fails the Range check.
    /// </summary>
    [Range(1, int.MaxValue, ErrorMessage = "Account type is required!")]
    public int AccountTypeId { get; set; }

    [Required(ErrorMessage = "Role Name is required!")]
    public string RoleName { get; set; }

    /// <summary>
    /// *************************This is a Data Layer Model Class used for Selection of Account Types***********************************
    /// </summary>
    public List<SelectAccountType> AccountTypes { get; set; } = new();
}
