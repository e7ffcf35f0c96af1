/// <summary>
/// オン・オフ（PlayerPrefs に int で保存する。未保存の 0 は OFF）
/// </summary>
public enum OnOffType
{
	OFF = 0,
	ON = 1,
}
