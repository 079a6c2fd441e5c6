using UnityEngine;

/// <summary>
/// The player's state shared by the scripts: coin balance, the ship in use and the three volume
/// levels. GameController, MusicController and the daily quests fill it from the saved data.
/// </summary>
public static class MetaPlayerVaribles
{
    public static int metaCoins;
    public static string currentShip = "rocket";
    public static float masterVolume = 1.0f;
    public static float musicVolume = 0.7f;
    public static float sfxVolume = 0.8f;
}
