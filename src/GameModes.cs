/// <summary>
/// Match modes. NetworkManager reads the mode from the room's "gmod" property as an int.
/// </summary>
public enum GameModes
{
    DeathMatch,
    TeamDeathMatch,
    Zombies
}
