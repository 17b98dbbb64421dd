/*
 * An empty MonoBehaviour in Core, with no fields or methods.
 */
using UnityEngine;

namespace Core
{
    public class MyCoroutine : MonoBehaviour
    {

    }
}
