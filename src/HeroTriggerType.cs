/// <summary>
/// Enumerates kinds of hero trigger; head is its only value.
/// </summary>
public enum HeroTriggerType
{
    head
}
