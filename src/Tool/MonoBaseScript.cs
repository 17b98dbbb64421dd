/*
 * Declares empty public handlers for Unity's lifecycle, trigger, collision and application
 * messages. Unity finds these by name, so each one is still called on every attached instance even
 * though none of them does anything.
 */
namespace Tool
{
    using UnityEngine;
    using Core;

    public class MonoBaseScript : MonoBehaviour
    {
        public void Awake()
        {
        }

        public void OnEnable()
        {
        }
        public void Start()
        {
        }

        public void FixedUpdate()
        {
        }

        //用于项目 刚体键碰撞检测
        #region OnTrigger

        public void OnTriggerEnter(Collider other)
        {
        }

        /// <summary>
        /// The 2D variants fire only for 2D physics and the others only for 3D; no 2D trigger-stay
        /// handler is declared.
        /// </summary>
        public void OnTriggerEnter2D(Collider2D collision)
        {
        }

        public void OnTriggerStay(Collider other)
        {
        }

        public void OnTriggerExit(Collider other)
        {
        }

        public void OnTriggerExit2D(Collider2D collision)
        {
        }
        #endregion

        #region OnCollision
        public void OnCollisionEnter(Collision collision)
        {
        }

        public void OnCollisionEnter2D(Collision2D collision)
        {
        }

        public void OnCollisionStay(Collision collision)
        {
        }

        public void OnCollisionStay2D(Collision2D collision)
        {
        }

        public void OnCollisionExit(Collision collision)
        {
        }
        public void OnCollisionExit2D(Collision2D collision)
        {
        }

        #endregion
        public void Update()
        {
        }

        public void LateUpdate()
        {
        }

        /// <summary>
        /// pause is true when the application is paused and false when it resumes.
        /// </summary>
        public void OnApplicationPause(bool pause)
        {
        }

        /// <summary>
        /// focus is true when the application gains focus and false when it loses it.
        /// </summary>
        public void OnApplicationFocus(bool focus)
        {
        }

        public void OnDisable()
        {
        }

        public void OnDestroy()
        {
        }

        public void OnApplicationQuit()
        {
        }
    }
}
