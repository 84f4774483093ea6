using System.ComponentModel.DataAnnotations;
using ZenvotraApi.Shared;

namespace PolicyTrackerBlazor.Shared.Models.Tools;

/// <summary>
/// *************************This is a Data Layer Model Class used for Validation For Permission***********************************
/// </summary>
public class PermissionModel
{
    public int Id { get; set; }

    /// <summary>
    /// Range starting at 1 makes the unselected value 0 fail, so a dropdown choice is enforced.
    /// </summary>
    [Range(1, int.MaxValue, ErrorMessage = "Account type is required!")]
    public int AccountTypeId { get; set; }

    [Required(ErrorMessage = "Permission Name is required!")]
    public string Name { get; set; }

    public string Description { get; set; }

    public bool IsDeny { get; set; }

    /// <summary>
    /// Initialized so bindings to AccountType and AccountTypes never see null.
    /// </summary>
    public AccountType AccountType { get; set; } = new();
    /// <summary>
    /// *************************This is a Data Layer Model Class used for Selection of Account Types***********************************
    /// </summary>
    public List<SelectAccountType> AccountTypes { get; set; } = new();
}

/// <summary>
/// One option in the account type selection list.
/// </summary>
public class SelectAccountType
{
    public int AccountTypeId { get; set; }
    public string AccountType { get; set; }
}
