/*
 * Plays the goal banner for a shot. It fills in either the shooter's details or an own-goal label,
 * staggers the letters leftward, and optionally spins a three-point marker. The effect stays idle
 * until Play is called. Play starts the slide coroutine and arms the lifetime timer in Update, so
 * both the 2 s lifetime and the slide sequence are measured from that call rather than from spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

//--------------------------------------
// ゴールエフェクト
//--------------------------------------
public class GoalEffect : MonoBehaviour {
    [SerializeField, Header("文字")]
    private ParticleSystem[] text;

    [SerializeField, Header("ゴール文字アンカー")]
    private Transform[] goalTextAnchor;
    [SerializeField, Header("文字アンカー")]
    private Transform textAnchor;

    [SerializeField, Header("ポジション")]
    private TextMeshPro positionText;
    [SerializeField, Header("背番号")]
    private TextMeshPro uniformNumber;
    [SerializeField, Header("名前")]
    private TextMeshPro name;
    [SerializeField, Header("オウンゴール")]
    private TextMeshPro ownGoal;

    [SerializeField, Header("シュートキャラ情報アンカー")]
    private GameObject shootCharaAnchor;

    [SerializeField, Header("スリーポイント")]
    private GameObject threePointShoot;

    private float effectTime = 0.0f;
    private float EFFECT_TIME = 2.0f;

    /// <summary>
    /// Gates Update so the destroy timer only starts once Play has run.
    /// </summary>
    private bool isPlay = false;



    //--------------------------------------
    // 再生
    //  シュートを打ったキャラ
    //--------------------------------------
    public void Play(CharacterScript _shootChara, bool _own = false, bool _threePoint = false) {
        // For an own goal, the shooter's details are hidden and never filled. In that case
        // _shootChara is not read on this path.
        if (_own) {
            ownGoal.gameObject.SetActive(true);
            shootCharaAnchor.SetActive(false);
        } else {
            positionText.text = _shootChara.GetSwimType().ToString();
            name.text = _shootChara.GetName();
        }
        // Each letter moves 900 local units left over 0.1 s, and each one starts 0.05 s after the
        // previous letter. For example, text[3] starts at 0.15 s and finishes at 0.25 s.
        for (int i = 0; i < text.Length; i++) {
            iTween.MoveTo(text[i].gameObject, iTween.Hash(
               "x", text[i].transform.localPosition.x - 900,
               "delay", i * 0.05f,
               "time", 0.1f,
               "islocal", true,
               "easetype", iTween.EaseType.linear
            ));
        }
        if (_threePoint) {
            threePointShoot.SetActive(true);
            // Rotating to a local X of 1800 degrees gives five full turns, decelerating over 1 s.
            iTween.RotateTo(threePointShoot, iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.X, 1800.0f,
                iTween.PARAM_LIST.TIME, 1,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
            ));
            // The goal text anchors get +40 and the main text anchor gets -40, opposite amounts
            // that make room for the three-point marker.
            for (int i = 0; i < goalTextAnchor.Length; i++) {
                goalTextAnchor[i].AddLocalPositionY(40.0f);
            }
            textAnchor.AddLocalPositionY(-40.0f);
        }
        StartCoroutine(_MoveText());
        isPlay = true;
    }



    //--------------------------------------
    // 文字動かす
    //--------------------------------------
    private IEnumerator _MoveText() {
        float defLocal = textAnchor.localPosition.x;
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 0,
            iTween.PARAM_LIST.TIME, 0.5f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
        ));

        // Counted from the start of the 0.5 s slide-in. The 0.25 s slide-out then ends at exactly
        // 2.0 s, the same moment Update destroys the object.
        yield return new WaitForSeconds(1.75f);

        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, -defLocal,
            iTween.PARAM_LIST.TIME, 0.25f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad
        ));
    }



    //--------------------------------------
    // 更新
    //--------------------------------------
    private void Update() {
        if (!isPlay) { return; }

        effectTime += Time.deltaTime;
        if (effectTime >= EFFECT_TIME) { 
            Destroy(gameObject);
        }

    }



}
