/// <summary>
/// Two languages, with English first, so English is the default value 0.
/// </summary>
public enum Language
{
	English,
	Vietnamese
}
