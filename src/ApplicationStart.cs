/*
 * Creates a copy of a GameObject prefab at a random position by queueing an iterator on the
 * FastCoroutine singleton.
 */
using UnityEngine;
using System.Collections;
using Core;

public class ApplicationStart : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        for (int i = 0; i < 300; ++i)
        {
        }
    }
    void LoadResource(object x)
    {
        GameObject prefab = (GameObject)x;
        Core.Singleton<FastCoroutine>.getSingleton().AddCoroutine(_LoadResource(prefab), false);
    }
    IEnumerator _LoadResource(GameObject prefab)
    {
        GameObject pObject = GameObject.Instantiate<GameObject>(prefab);
        // The int overload of Random.Range excludes its maximum, so each axis gets a whole number
        // from -20 to 19.
        pObject.transform.position = new Vector3(Random.Range(-20, 20), Random.Range(-20, 20), Random.Range(-20,20));
        yield return pObject;
    }
}
