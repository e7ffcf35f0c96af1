/// <summary>
/// チーム番号（配列の添字に使う）
/// </summary>
public enum TEAM
{
	ON,     // 0 : 自チーム（1P）
	OUT,    // 1 : 相手チーム（2P）
}
