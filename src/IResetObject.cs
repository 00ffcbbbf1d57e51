/// <summary>
/// A level object that PoolController starts when play begins and stops when the level resets.
/// </summary>
public interface IResetObject
{
    void StartObject();
    void StopObject();
}
