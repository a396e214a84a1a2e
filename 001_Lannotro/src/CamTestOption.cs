/// <summary>
/// Plain holder of two strings, a name and a sheet name.
/// </summary>
public class CamTestOption
{
    public string name;
    public string sheetName;
}
