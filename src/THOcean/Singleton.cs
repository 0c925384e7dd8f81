/*
 * Gives each subclass one static instance. The first object to run Awake registers itself, and
 * later ones only log both objects and stay unregistered. OnDestroy clears the slot only for the
 * registered one.
 */
using UnityEngine;

namespace THOcean
{
	public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
	{
		protected static Singleton<T> _instance;

		protected virtual void Awake()
		{
			if (_instance != null)
			{
				Debug.Log(string.Format("Multiple instances of script {0}!", GetType()), gameObject);
				Debug.Log("Other instance: " + _instance, _instance);
				return;
			}

			_instance = this;
		}

		protected virtual void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}
		public static T Instance { get { return _instance as T; } }
	}
}
