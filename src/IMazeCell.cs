using UnityEngine;

/// <summary>
/// Behaviour of the object a MazeCell builds for its type. GameManager asks CanMoveHere and then
/// AskToMoveHere before the cube enters, and calls OnCubeCome once it is there.
/// </summary>
public interface IMazeCell
{
    bool AskToMoveHere();
    bool CanMoveHere();
    void OnCubeCome();
    void UpdateColor(Color color);
    void OnAttachedToCell(MazeCell parent);
}
