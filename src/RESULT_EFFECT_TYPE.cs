/// <summary>
/// 対戦結果エフェクトの種類（結果エフェクト配列の添字）
/// </summary>
public enum RESULT_EFFECT_TYPE
{
	WIN,    // 0 : 勝ち
	LOSE,   // 1 : 負け
	DRAW,   // 2 : 引き分け
}
