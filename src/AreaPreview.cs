/*
 * Plays an entrance animation for an area preview made of four tk2d sprites and switches their
 * images to match an area number. Each call first stops any running move and color tweens so an
 * earlier call cannot keep driving the same objects. It then snaps the table, name frame and text
 * sprites to fixed horizontal offsets and slides them back to local x 0, while all four sprites
 * fade from transparent to opaque. The optional wait delays every tween equally, so during that
 * wait the sprites sit offset and invisible. Last, it picks each sprite by a name built from the
 * two-digit area number.
 */
using UnityEngine;

public class AreaPreview : MonoBehaviour
{
    //================================================
    //=== ***** Area ***** ===
    //=== AreaPreview.cs
    //================================================
    //【機能】
    //・エリアの情報を持つ
    //================================================

    [SerializeField]
    private tk2dSprite areaTable;
    [SerializeField]
    private tk2dSprite areaName;
    [SerializeField]
    private tk2dSprite areaNameFrame;
    [SerializeField]
    private tk2dSprite areaText;

    //===========================================
    /// <summary>
    /// ▼ 情報セット
    /// </summary>
    /// <param name="_num"></param>
    //============================================
    public void ShowAreaPreview(int _num, float _waitTime = 0)
    {
        // One duration shared by every move and fade, so all parts finish together after the same
        // delay.
        const float time = 0.3f;

        // Only the "move" tweens are stopped here; the color tweens are stopped separately below
        // before the alpha is reset.
        iTween.Stop( areaTable.gameObject, "move");
        iTween.Stop( areaNameFrame.gameObject, "move");
        iTween.Stop( areaText.gameObject, "move");

        // The table and text start to the right (150, 180) and the name frame to the left (-80),
        // so they slide in from opposite sides; y and z are forced to 0 as well.
        areaTable.gameObject.transform.localPosition = new Vector3( 150, 0, 0);
        iTween.MoveTo( areaTable.gameObject, iTween.Hash( "x", 0, "time", time, "islocal",true,
            "EaseType", iTween.EaseType.linear, iTween.PARAM_LIST.DELAY, _waitTime));

        areaNameFrame.gameObject.transform.localPosition = new Vector3( -80, 0, 0);
        iTween.MoveTo( areaNameFrame.gameObject, iTween.Hash( "x", 0, "time", time, "islocal", true,
            "EaseType", iTween.EaseType.linear, iTween.PARAM_LIST.DELAY, _waitTime));

        areaText.gameObject.transform.localPosition = new Vector3( 180, 0, 0);
        iTween.MoveTo( areaText.gameObject, iTween.Hash( "x", 0, "time", time, "islocal", true,
            "EaseType", iTween.EaseType.linear, iTween.PARAM_LIST.DELAY, _waitTime));

        // The name sprite is faded but never moved, so it appears in place inside its sliding
        // frame.
        iTween.Stop( areaTable.gameObject, "color");
        iTween.Stop( areaName.gameObject, "color");
        iTween.Stop( areaNameFrame.gameObject, "color");
        iTween.Stop( areaText.gameObject, "color");

        areaTable.color = new Color( 1, 1, 1, 0);
        iTween.ColorTo( areaTable.gameObject, iTween.Hash( "color", new Color( 1, 1, 1, 1), "time", time, "islocal", true,
            "EaseType", iTween.EaseType.linear, iTween.PARAM_LIST.DELAY, _waitTime));

        areaName.color = new Color( 1, 1, 1, 0);
        iTween.ColorTo( areaName.gameObject, iTween.Hash( "color", new Color( 1, 1, 1, 1), "time", time, "islocal", true,
            "EaseType", iTween.EaseType.linear, iTween.PARAM_LIST.DELAY, _waitTime));

        areaNameFrame.color = new Color( 1, 1, 1, 0);
        iTween.ColorTo( areaNameFrame.gameObject, iTween.Hash( "color", new Color( 1, 1, 1, 1), "time", time, "islocal", true,
            "EaseType", iTween.EaseType.linear, iTween.PARAM_LIST.DELAY, _waitTime));

        areaText.color = new Color( 1, 1, 1, 0);
        iTween.ColorTo( areaText.gameObject, iTween.Hash( "color", new Color( 1, 1, 1, 1), "time", time, "islocal", true,
            "EaseType", iTween.EaseType.linear, iTween.PARAM_LIST.DELAY, _waitTime));

        // Pads to two digits, e.g. 3 becomes "03" and selects "font_area03", while 12 stays "12";
        // the sprite collection needs a name for every number passed in.
        string areaNoStr = _num.ToString( "00");

        areaTable.SetSprite( "course_Illust_area" + areaNoStr);
        areaName.SetSprite( "font_area" + areaNoStr);
        areaText.SetSprite( "text_area" + areaNoStr);
    }
}
