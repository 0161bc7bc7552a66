/// <summary>
/// Two transliteration scheme values: Gost and ISO, Gost being zero.
/// </summary>
public enum TransliterationType
{
	Gost,
	ISO
}
