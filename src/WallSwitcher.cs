/*
 * Every 0.1 seconds, shows the forward wall when the main camera faces positive Z and the back
 * wall otherwise.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 背景に壁を出現させつつ設定によって表示・非表示させるスクリプト
/// </summary>
public class WallSwitcher : MonoBehaviour
{
    [SerializeField]
    private GameObject forwardWall;

    [SerializeField]
    private GameObject backWall;

    private Transform mainCameraTr = default;

    private WaitForSeconds wait = new WaitForSeconds(0.1f);

    private bool started = false;

    private void OnEnable()
    {
        mainCameraTr = Camera.main.transform;
        // Unity runs Start itself on the first enable; the flag restarts the loop only on later
        // enables, after OnDisable has stopped it.
        if (started)
        {
            StartCoroutine(Start());
        }
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private IEnumerator Start()
    {
        started = true;
        while (true)
        {
            yield return wait;

            // A forward.z of exactly 0 counts as facing back.
            if (mainCameraTr.forward.z > 0.0f)
            {
                SwitchWall(true);
            }
            else
            {
                SwitchWall(false);
            }
        }
    }

    private void SwitchWall(bool value)
    {
        forwardWall.SetActive(value);
        backWall.SetActive(!value);
    }
}
