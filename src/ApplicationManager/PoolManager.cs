/*
 * Runs actions one at a time for each string key. Each queued Action<Action> is given a completion
 * callback, and only when it calls that callback is it removed and the next action for the same
 * key started. Different keys run independently.
 */
using System;
using System.Collections.Generic;
using Core;
using UnityEngine;

namespace ApplicationManager
{
	public class PoolManager : Singleton<PoolManager>
	{
		// 存储方法List的词典
		public Dictionary<string, List<Action<Action>>> ActionPoolsDic = new Dictionary<string, List<Action<Action>>>();

		// 添加方法，如果 List 中方法多于一个，则不执行方法，只添加
		public void AddAction(string key, Action<Action> action)
		{
			List<Action<Action>> list;
			if (ActionPoolsDic.ContainsKey(key))
			{
				list = ActionPoolsDic[key];
			}
			else
			{
				list = new List<Action<Action>>();
				ActionPoolsDic.Add(key, list);
			}

			list.Add(action);

			// Only an action that lands in an empty list starts here. For example, adding A then B
			// runs A at once, and B waits until A calls its callback.
			if (list.Count == 1)
			{
				var act = ActionPoolsDic[key][0];
				act(() => OnActionComplete(key));
			}
		}

		public void AddActions(string key, List<Action<Action>> actions)
		{
			for (var i = 0; i < actions.Count; i++)
			{
				AddAction(key, actions[i]);
			}
		}

		// 移除方法
		public void RemoveActions(string key)
		{
			if (ActionPoolsDic.ContainsKey(key))
			{
				var actionslist = ActionPoolsDic[key];
				for (var i = 0; i < actionslist.Count; i++)
				{
					actionslist[i] = null;
				}

				actionslist.Clear();
				ActionPoolsDic[key] = null;
				// A completion that arrives after removal finds no key and does nothing, and a
				// later AddAction for that key starts a new list and runs at once.
				ActionPoolsDic.Remove(key);
			}
		}

		// 方法执行完毕后执行的方法
		private void OnActionComplete(string key)
		{
			if (ActionPoolsDic.ContainsKey(key))
			{
				if (ActionPoolsDic[key].Count > 0) ActionPoolsDic[key].RemoveAt(0);
				if (ActionPoolsDic[key].Count > 0)
				{
					Debug.Log(ActionPoolsDic[key].Count);
					var action = ActionPoolsDic[key][0];
					action(() => OnActionComplete(key));
				}
			}
		}
	}
}
