// A gear card's subtype: the slot it is worn in (equipments[subtype - 1]).
public enum GearCardType
{
	Head = 1,
	Arms = 2,
	Shoes = 3
}
