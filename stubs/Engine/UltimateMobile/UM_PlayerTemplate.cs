// Stand-in for the Ultimate Mobile player record (id, name, avatar URL).
public class UM_PlayerTemplate
{
	public string PlayerId { get; set; }

	public string Name { get; set; }

	public string AvatarUrl { get; set; }
}
