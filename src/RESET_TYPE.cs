// What the auth answer says of the member's old data: points to add back, a normal reset, or nothing.
public enum RESET_TYPE
{
	NONE,
	ADD_POINT,
	NORMAL_RESET
}
