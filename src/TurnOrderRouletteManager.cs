/*
 * Spins a vertical roulette of attack-order labels and stops it on a chosen entry to decide who
 * attacks first. StartRoulette picks the anchor set by game mode, stacks the entries, and starts a
 * tween whose value slows the spin through UpdateRouletteSpeed. When that tween ends,
 * StartRouletteStop chooses and records the stop entry. Update keeps scrolling until that entry
 * becomes the bottom one, then snaps it to 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TurnOrderRouletteManager : MonoBehaviour
{
    /// <summary>
    /// Bounds passed to Random.Range to pick the base spin speed.
    /// </summary>
    [Serializable]
    public struct RouletteSpeedSeed
    {
        // 　スピードの最小
        public float min;
        // 　スピードの最大
        public float max;

        public RouletteSpeedSeed(float _min, float _max)
        {
            this.min = _min;
            this.max = _max;
        }
    }

    private float ROULETTE_TIME = 3.0f;

    // 　ルーレットの項目の間の距離
    [SerializeField]
    [Header("項目の間の空間")]
    private float ITEM_SPACE = 78;

    // 　ルーレットの速さのシード
    private RouletteSpeedSeed ROULETTE_SPEED_SEED = new RouletteSpeedSeed(1000, 1500);

    // 　一人用先行後攻のアンカー
    [SerializeField]
    [Header("１人用先行後攻表示")]
    private Transform[] singleAttackAnchor;

    // 　対戦用先行後攻のアンカー
    [SerializeField]
    [Header("対戦先行後攻表示")]
    private Transform[] battleAttackAnchor;

    // 　回すオブジェクト
    [SerializeField]
    [Header("１人用先行後攻表示")]
    private List<Transform> rouletteObj;

    // 　回す時間
    private float rouletteTime;

    // 　回すかどうか
    private bool isRoulette;

    // 　スピード
    private float rouletteSpeed;

    // 　今のスピード
    private float nowRouletteSpeed;

    // 　ルーレットを止めるかどうか
    private bool isRouletteStop;

    // 　止めるナンバー
    private int stopRouletteNo;

    // 　一番下のナンバー
    private int bottomRouletteNo;

    /// <summary>
    /// PlayerPrefs key marking that a roulette has already stopped once on this device.
    /// </summary>
    public static string FIRST_PLAY = "FIRST_PLAY";

    /// <summary>
    /// ルーレットを回すスタート
    /// </summary>
    public void StartRoulette(float rouletteTime)
    {
        // The caller's time replaces the default; the slowdown tween uses 90% of it, e.g. 3 s
        // gives 2.7 s.
        this.ROULETTE_TIME = rouletteTime;

        // Base speed is a random value between 1000 and 1500 units per second.
        this.rouletteSpeed = UnityEngine.Random.Range(this.ROULETTE_SPEED_SEED.min, this.ROULETTE_SPEED_SEED.max);

        this.rouletteObj.Clear();
        // Single, tournament and network modes show the single-player anchors and other modes the
        // battle ones; only the shown set fills rouletteObj.
        if ((GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)) || (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT)) || (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK)))
        {
            for (int i = 0; i < this.battleAttackAnchor.Length; i++)
            {
                this.battleAttackAnchor[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < this.singleAttackAnchor.Length; i++)
            {
                this.singleAttackAnchor[i].gameObject.SetActive(true);
                this.rouletteObj.Add(this.singleAttackAnchor[i]);
            }
        }
        else
        {
            for (int i = 0; i < this.singleAttackAnchor.Length; i++)
            {
                this.singleAttackAnchor[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < this.battleAttackAnchor.Length; i++)
            {
                this.battleAttackAnchor[i].gameObject.SetActive(true);
                this.rouletteObj.Add(this.battleAttackAnchor[i]);
            }
        }
        for (int i = 0; i < this.rouletteObj.Count; i++)
        {
            // Entry i starts at y = ITEM_SPACE*i, so entry 0 sits at 0 and the others stack above
            // it.
            this.rouletteObj[i].SetLocalPositionY(this.ITEM_SPACE * i);
        }

        this.isRoulette = true;
        this.isRouletteStop = false;
        // Stopping this object's tweens first keeps callbacks from an earlier spin from driving
        // this one.
        iTween.Stop(this.gameObject);
        iTween.ValueTo(this.gameObject,
            iTween.Hash(
                iTween.PARAM_LIST.FROM, 0,
                iTween.PARAM_LIST.TO, 0.9f,
                iTween.PARAM_LIST.TIME, this.ROULETTE_TIME * 0.9f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic,
                iTween.PARAM_LIST.CALL_UPDATE_METHOD, (Action<object>)((value) => UpdateRouletteSpeed((float)value)),
                iTween.PARAM_LIST.CALL_END_METHOD, (Action)StartRouletteStop
            )
        );

        this.bottomRouletteNo = 0;
    }

    private void Update()
    {
        if (this.isRoulette)
        {
            this.Roulette();
        }
    }

    /// <summary>
    /// Only the bottom entry moves each frame; every other entry is placed whole ITEM_SPACE steps
    /// above it in list order, wrapping around. When the bottom entry reaches -ITEM_SPACE, it is
    /// moved one space above the entry before it, which is the top one.
    /// </summary>
    private void Roulette()
    {
        // 　一番下に来たら
        if (this.rouletteObj[this.bottomRouletteNo].localPosition.y <= -this.ITEM_SPACE)
        {
            // 　項目が移動したSE
            SingletonCustom<AudioManager>.Instance.SePlay(
                AudioManager.SE_INDEX.BUTTON_COMMON,
                false, 0.073f, 0.5f
            );

            // 　一番下を移動
            this.rouletteObj[this.bottomRouletteNo].SetLocalPositionY(this.rouletteObj[(this.bottomRouletteNo - 1) < 0 ? this.rouletteObj.Count - 1 : (this.bottomRouletteNo - 1)].localPosition.y + this.ITEM_SPACE);
            // E.g. with two entries, entry 0 at -78 moves to entry 1's y + 78, and entry 1 becomes
            // the bottom.
            this.bottomRouletteNo = (this.bottomRouletteNo + 1) % this.rouletteObj.Count;

            // 　後は止めるだけなら
            if ((this.isRouletteStop) && (this.bottomRouletteNo == this.stopRouletteNo))
            {
                // 　今の位置をリセット
                this.isRoulette = false;
                // After the stop is chosen and that entry has just become the bottom, it snaps to
                // 0, the rest are restacked above it, and spinning ends.
                this.rouletteObj[this.stopRouletteNo].SetLocalPositionY(0);

                for (int i = 1; i < this.rouletteObj.Count; i++)
                {
                    this.rouletteObj[(this.bottomRouletteNo + i) % this.rouletteObj.Count].SetLocalPositionY(this.rouletteObj[this.bottomRouletteNo].localPosition.y + this.ITEM_SPACE * i);
                }
                return;
            }
        }

        // 　正面に合わせてやる
        this.rouletteObj[this.bottomRouletteNo].AddLocalPositionY(-Mathf.Min((this.nowRouletteSpeed * Time.deltaTime), (this.ROULETTE_SPEED_SEED.max * 0.015f)));
        // The step is capped at 1500*0.015 = 22.5 units per frame, so a long frame cannot jump an
        // entry far past the wrap point.
        for (int i = 1; i < this.rouletteObj.Count; i++)
        {
            this.rouletteObj[(this.bottomRouletteNo + i) % this.rouletteObj.Count].SetLocalPositionY(this.rouletteObj[this.bottomRouletteNo].localPosition.y + this.ITEM_SPACE * i);
        }
    }

    /// <summary>
    /// ルーレットの速さの更新
    /// </summary>
    public void UpdateRouletteSpeed(float _time)
    {
        // Speed falls in step with the tween value; at the final 0.9 it is 10% of base, e.g. 1200
        // becomes 120, so the wheel keeps turning slowly until the stop entry comes round.
        this.nowRouletteSpeed = (this.rouletteSpeed * (1.0f - _time));
    }

    /// <summary>
    /// ルーレットを止めるスタート
    /// </summary>
    public void StartRouletteStop()
    {
        this.isRouletteStop = true;
        // The first stop on a device always lands on 0 and sets the key; after that Range(0, 2)
        // gives 0 or 1.
        if (PlayerPrefs.GetInt(FIRST_PLAY, 0) == 0)
        {
            this.stopRouletteNo = 0;
            PlayerPrefs.SetInt(FIRST_PLAY, 1);
        }
        else
        {
            this.stopRouletteNo = UnityEngine.Random.Range(0, 2);
        }
        // Entry 0 means the first player attacks first.
        GameSaveData.SetFirstPlayerFirstAttack(this.stopRouletteNo == 0);
        Debug.Log("stopRouletteNo = " + this.stopRouletteNo);
    }

    /// <summary>
    /// 止めたルーレット番号の取得
    /// </summary>
    public int GetStopRouletteNo()
    {
        return this.stopRouletteNo;
    }
}
