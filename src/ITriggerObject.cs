/// <summary>
/// A level object that PoolController.StartTriggerBlock starts when its target pointer matches.
/// </summary>
public interface ITriggerObject
{
    string TargetPointer { get; set; }
    void StartTrigger();
}
