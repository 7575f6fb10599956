/// <summary>
/// The value indexes ColorManager.colors.
/// </summary>
public enum CellColorEnum
{
    None, Orange, Blue
}
