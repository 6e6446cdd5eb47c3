// Indexes of the point screen's texts in the language tables.
public static class LocalizeKeys
{
	public const int EP_TITLE_REMAIN = 206;
	public const int EP_MSG_LACK_REMAIN_POINT = 207;
	public const int EP_MSG_LACK_RESET_COST = 208;
	public const int EP_MSG_CANCEL_REFUND = 209;
}
