/// <summary>
/// Race settings: the Animator states, named after the Animations enum, that the player plays to jump and to slide.
/// </summary>
public class RaceInitAndSave
{
    public static readonly RaceInitAndSave Instance = new RaceInitAndSave();

    public string Jump = Animations.Jump1.ToString();
    public string Roll = Animations.Rool1.ToString();
}
