/// <summary>
/// 対戦結果表示の並び（配列の添字に使う）
/// </summary>
public enum MATCH_PLAYER
{
	ME,     // 0 : 自分
	RIVAL,  // 1 : 対戦相手
}
