/// <summary>
/// Three eating states: Eating 0, Complete 1 and Fail 2.
/// </summary>
public enum EatingState
{
    Eating,
    Complete,
    Fail,
}
