using UnityEngine;

/// <summary>
/// A score display: initValue sets the total, addScore adds to it from a point on screen.
/// </summary>
public interface ScoreBarInterface
{
    void initValue(int score);
    void addScore(int add, Vector2 scoreFrom);
}
