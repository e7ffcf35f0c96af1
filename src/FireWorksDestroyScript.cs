/*
 * Destroys the FireWork object once nowTime, advanced by frame time each Update, passes
 * DestroyTime.
 */
using UnityEngine;

public class FireWorksDestroyScript : MonoBehaviour
{

    public GameObject FireWork;
    public float DestroyTime;
    public float nowTime;

    void Start()
    {
        
    }

    void Update()
    {
        if(nowTime > DestroyTime)
        {
            Destroy(FireWork);
        }
        nowTime += Time.deltaTime;
    }
}
