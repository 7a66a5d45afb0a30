/// <summary>
/// Lists three obstacle kinds, two pairing turn with jump or roll.
/// </summary>
public enum Obstacles
{
    turn,jumpOrturn,rollOrturn
}
