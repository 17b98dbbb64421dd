/*
 * Unity component with empty Start and Update callbacks; it adds no behavior.
 */
using UnityEngine;

public class BaseUILuaScript : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
