using UnityEngine;

/// <summary>
/// The battle clock: the frame time that battle objects count with. It stops while the battle is paused
/// and runs faster or slower with the battle's speed, apart from the game's own clock.
/// </summary>
public static class FightTime
{
    public static bool isPause;
    public static float timeScale = 1f;

    public static float deltaTime
    {
        get { return isPause ? 0f : Time.deltaTime * timeScale; }
    }
}
