using UnityEngine;
using DG.Tweening;

public class rotateScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // A full 360 degree turn every 0.3 seconds; -1 loops forever, so the tween runs until the
        // object is destroyed.
        transform.DORotate(new Vector3(0, 0, 360), 0.3f, RotateMode.FastBeyond360).SetLoops(-1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
