/// <summary>
/// プレイヤー番号（配列の添字に使う）
/// </summary>
public enum PLAYER
{
	P1,     // 0 : 1P
	P2,     // 1 : 2P
}
