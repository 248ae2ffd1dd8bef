/// <summary>
/// Holds one fixed channel identifier as a read-only static string.
/// </summary>
public static class ChannelID
{
	public static readonly string channel = "meizu";
}
