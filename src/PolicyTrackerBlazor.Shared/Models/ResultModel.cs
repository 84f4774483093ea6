/*
 * Carries a success flag and a message about an operation's outcome.
 */
namespace PolicyTrackerBlazor.Shared.Models;

public class ResultModel
{
    public bool Success { get; set; }
    public string Message { get; set; }
}
