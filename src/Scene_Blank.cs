/*
 * Fades the splash cover from opaque to clear, waits for the audio manager to finish loading its
 * resources, then loads Scene_Main.
 */
using UnityEngine;

public class Scene_Blank : MonoBehaviour
{
    #region serialize
    [SerializeField, Header("フェード画像")] private tk2dSprite spFade = null;

    #endregion

    public void Start()
    {
        Color temp = spFade.color;

        temp.a = 1;
        spFade.color = temp;

        StartCoroutine(_Splash());
    }

    System.Collections.IEnumerator _Splash()
    {
        yield return new WaitForEndOfFrame();

        float frame = 1;

        while (frame > 0)
        {

            Color temp = spFade.color;

            float buf = frame;

            temp.a = buf;
            spFade.color = temp;
            yield return new WaitForEndOfFrame();

            // Alpha drops 0.025 per frame, so the fade takes about 40 frames whatever the frame
            // rate.
            frame -= 0.025f;
        }

        // ロード終わるまで待つ
        while (!AudioManager.Instance.IsLoadResource)
        {
            yield return new WaitForEndOfFrame();
        }

        UnityEngine.SceneManagement.SceneManager.LoadScene("Scene_Main");

    }
}
