// The state of a challenge box slot.
public enum BoxStatus
{
	EMPTY,
	READY,
	OPENING,
	OPENED
}
