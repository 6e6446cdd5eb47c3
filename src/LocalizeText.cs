// Indexes of the loading scene's texts in the language tables.
public enum LocalizeText
{
	ALERT_VERSION_UPDATE = 205
}
