/// <summary>
/// Effects that SoundManager.PlaySingle plays.
/// </summary>
public enum AudioClipSfxEnum
{
    Play, DoorOpen, DoorClose, Resurrect, StoryTeller, Recolor, PickUp, DischargeText, DischargeBtns, MazeSolved, Steps
}
