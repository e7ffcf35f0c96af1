using UnityEngine;

//--------------------------------------
// アウト
// (SafeEffect・GoalEffect と同じ UI エフェクトの枠。
//  MainGameManager が参照を持つだけで、今は生成も再生もしない)
//--------------------------------------
public class OutEffect : MonoBehaviour {
}
