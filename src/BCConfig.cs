/// <summary>
/// The name global-namespace files use for Studio.BC.BCConfig; Api is one instance of this class.
/// </summary>
public class BCConfig : Studio.BC.BCConfig
{
}
