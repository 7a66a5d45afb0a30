/// <summary>
/// Names the five animation variants, matching AnimCtrl's trigger strings.
/// </summary>
public enum Animations
{
    Jump1, Jump2,Jump3,Rool1,Rool2
}
