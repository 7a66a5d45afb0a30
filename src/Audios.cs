/// <summary>
/// Lists four sound cues: turn, jump, roll and hit.
/// </summary>
public enum Audios
{
    turn, jump, roll,hit
}
