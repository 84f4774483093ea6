/*
 * Holds the current evaluator's GUID and type id, and raises OnStateChange after each change so
 * that listeners can refresh. Each setter notifies exactly once, and SetValues updates both fields
 * with a single notification. Assigning the properties directly raises no event.
 */
namespace PolicyTrackerBlazor.Shared.Models;

public class EvaluatorState
{
    public Guid EvaluatorGuid { get; set; }
    public int EvaluatorTypeId { get; set; }
    public event Action? OnStateChange;

    public void SetEvaluatorGuid(Guid evaluatorGuid)
    {
        EvaluatorGuid = evaluatorGuid;
        NotifyStateChanged();
    }

    public void SetEvaluatorTypeId(int evaluatorTypeId)
    {
        EvaluatorTypeId = evaluatorTypeId;
        NotifyStateChanged();
    }

    public void SetValues(Guid evaluatorGuid, int evaluatorTypeId)
    {
        EvaluatorGuid = evaluatorGuid;
        EvaluatorTypeId = evaluatorTypeId;
        NotifyStateChanged();
    }

    /// <summary>
    /// With no subscribers the event is null, and the null-conditional call then does nothing.
    /// </summary>
    private void NotifyStateChanged() => OnStateChange?.Invoke();
}
