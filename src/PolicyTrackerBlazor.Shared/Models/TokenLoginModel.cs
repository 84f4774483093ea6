/*
 * Pairs a token GUID with an invite-link GUID, with no validation.
 */
namespace PolicyTrackerBlazor.Shared.Models;

public class TokenLoginModel
{
    public Guid TokenGuid { get; set; }
    public Guid InviteLinkGuid { get; set; }
}
