/*
 * Wraps the MobPush component on the same GameObject. Init publishes the static _instance and
 * caches the component, and GetRegistrationId asks the component for an id and hands it to the
 * caller.
 */
using System;
using UnityEngine;

namespace ApplicationManager
{
	public class MobPushManager : MonoBehaviour
	{
		public static MobPushManager _instance;
		private com.mob.mobpush.MobPush push;
		
		public com.mob.mobpush.MobPush mobPush {
			get{
				if(push == null) {
					push = GetComponent<com.mob.mobpush.MobPush>();
				}
				return push;
			}
		}
		
		public void Init(){
			_instance = this;
			push = GetComponent<com.mob.mobpush.MobPush>();
		}
		
		public void Release()
		{
			Destroy(gameObject);
			_instance = null;
			push = null;
		}

		public void GetRegistrationId(Action<string> callback) {
			if(mobPush)
			{
				Debug.Log("mobpush registrate");
				// Each call replaces onRegIdCallback, so only the latest caller receives the id,
				// and callback must be non-null.
				mobPush.onRegIdCallback = delegate(string id) {
					Debug.Log("MobPush Get RegID ==" + id);
					callback.Invoke(id);
				};
				mobPush.getRegistrationId();          	   
			}
			else
			{
				Debug.Log("mobpush is null");
			}
		}
	}
}
