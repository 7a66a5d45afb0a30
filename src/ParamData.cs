/// <summary>
/// The data that a message carries.
/// </summary>
public class ParamData
{
    public int intParam;

    public ParamData(int intParam)
    {
        this.intParam = intParam;
    }
}
