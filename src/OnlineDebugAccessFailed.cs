using UnityEngine;

public class OnlineDebugAccessFailed : MonoBehaviour
{
    public bool DebugFailedFlg = false;

    [SerializeField]
    private TextMesh text;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Redrawn every frame, so the label follows any change to the flag, including one made in
        // the inspector.
        if (DebugFailedFlg)
        {
            text.text = "通信失敗：ON";
        }
        else
        {
            text.text = "通信失敗：OFF";
        }
    }

    public void ClickSwitch()
    {
        DebugFailedFlg = !DebugFailedFlg;
    }
}
