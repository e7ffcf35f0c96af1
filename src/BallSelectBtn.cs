/*
 * Sets up one ball-selection button by showing the ball's thumbnail and routing clicks on its
 * frame to a callback with the button index and ball number. The thumbnail name comes from the
 * texture number that BallListManager gives for the ball.
 */
using UnityEngine;
using UnityEngine.Events;

public class BallSelectBtn : MonoBehaviour
{
	[SerializeField, Header("ボールアウトライン幅")]
    private float                     ballOutLineWidth = 1000.0f;		// ボールのアウトライン幅

	[SerializeField, Header("表示メッシュ")]
	private Mesh showMesh = null;
	private Material showMaterial = null;

	private Vector3 centerPosCorr = new Vector3( 0, 0, -100);	//　中央表示に置くまでの差分

	private Vector3 SHOW_SIZE = new Vector3( 150, 150, 150);
	private Vector3 PREVIEW_ANGLE = new Vector3( 26.708f, 33.158f, -36.481f);

    [SerializeField, Header("フレーム")]
    private tk2dButtonController       frame;

    [SerializeField, Header("ボールサムネイル")]
    private tk2dSprite      ballThumbnail;

    private int btnNo;
    private int no;

	/// <summary>
	/// The texture number from BallListManager is appended to this prefix, so every texture number
	/// in use needs a matching sprite in the collection.
	/// </summary>
	private string ballTexNameBase = "Thumbnail_Ball_";

	//コールバック
	public delegate void BtnCallBack( int _no, int _racketNo);
	private BallSelectBtn.BtnCallBack btnCallBack;

    /// <summary>
    /// ▼ 情報セット
    /// </summary>
    public void SetData( int _btnNo, int _no, BallSelectBtn.BtnCallBack _btnCallBack, bool _unlock = true)
	{
        btnNo = _btnNo;
        no = _no;

		ballThumbnail.SetSprite( ballTexNameBase + SingletonCustom<BallListManager>.Instance.GetTexNo( no));

        // Removing old handlers first keeps a reused button from firing several callbacks per
        // click.
        frame.RemoveClickEvent();
        frame.AddClickEvent( () => 
        {
            // The lambda reads the fields at click time, so it always reports the values from the
            // latest SetData call.
            _btnCallBack(btnNo, no);
        });
    }

	/// <summary>
	/// ▼ 解禁情報をセット
	/// </summary>
	public void SetUnlockData(bool _unlock)
	{
	}

	/// <summary>
	/// ▼ 強制アンロック
	/// </summary>
	public void Unlock()
	{
	}
    /// <summary>
    /// ▼ アンロック判定
    /// </summary>
    public bool IsUnlock()
	{
		return true;
	}

    /// <summary>
    /// ▼ ボタンを取得
    /// </summary>
    public tk2dButtonController Button()
    {
        return frame;
    }
}
