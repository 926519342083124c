/// <summary>
/// Gear slots a card can fill: head, arms or shoes, numbered from 1.
/// </summary>
public enum GearCardType
{
	Head = 1,
	Arms = 2,
	Shoes = 3
}
