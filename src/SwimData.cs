/*
 * Shows the distance swum on a text label, places it by game mode, and animates each update as a
 * slide out to the left and back in.
 */
using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// driveBallを持ってから泳いだ距離の記載
/// </summary>
public class SwimData : MonoBehaviour
{
    [SerializeField][Header("泳いだ距離")]
    private TextMeshPro swimDistance;

    [SerializeField][Header("泳いだ距離アンカー")]
    private GameObject swimDistanceAnchor;

    [SerializeField][Header("位置変更アンカー")]
    private Transform[] changePosAnchors;

    /// <summary>
    /// レイアウト変更
    /// </summary>
    public void ChangeLayout(GameSaveData.MainGameMode _mode) {

        //モードに応じて表記位置を変更する
        switch (_mode)
        {
            case GameSaveData.MainGameMode.MULTI:
                // MULTI uses the first anchor's height and NETWORK or TOURNAMENT the second; any
                // other mode keeps the current position.
                swimDistanceAnchor.transform.SetLocalPositionY(changePosAnchors[0].localPosition.y);
                break;
            case GameSaveData.MainGameMode.NETWORK:
            case GameSaveData.MainGameMode.TOURNAMENT:
                swimDistanceAnchor.transform.SetLocalPositionY(changePosAnchors[1].localPosition.y);
                break;
        }
    }

    /// <summary>
    /// 泳いだ距離を更新する
    /// </summary>
    /// <param name="_distance">新しい距離</param>
    public void SetSwimDistance(float _distance)
    {
        // Each call starts its own coroutine, so updates less than a second apart run side by
        // side.
        StartCoroutine(_ChangeDistacne(_distance));
    }

    /// <summary>
    /// 距離更新処理
    /// </summary>
    /// <param name="_distance">新しい距離</param>
    private IEnumerator _ChangeDistacne(float _distance) {

        //今の距離を左に消す
        iTween.MoveTo(swimDistanceAnchor, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, -400,
            iTween.PARAM_LIST.TIME, 0.5f
        ));
        // Waiting the same 0.5 seconds as the tween swaps the text while the label is off to the
        // left; a distance of 12.5 then shows as 12.5m as it slides back to x 0.
        yield return new WaitForSeconds(0.5f);

        //新しい距離を表示
        swimDistance.text = _distance.ToString() + "m";

        //新しい距離の表示
        iTween.MoveTo(swimDistanceAnchor, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 0,
            iTween.PARAM_LIST.TIME, 0.5f
        ));
    }
}
