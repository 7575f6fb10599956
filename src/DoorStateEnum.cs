/// <summary>
/// Three door states: right colour, wrong colour and locked.
/// </summary>
public enum DoorStateEnum
{
    RightColor, WrongColor, Locked
}
