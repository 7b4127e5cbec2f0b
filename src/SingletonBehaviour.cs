/*
 * Base for one-instance components: Instance returns the live instance or creates a GameObject
 * named after T to hold one, and Awake registers the first instance, calls Initialize and keeps it
 * across scene loads.
 */
using UnityEngine;



/// <summary>
/// SingletonBehaviour.cs
/// 用于管理类的继承的父类
/// 使用：类声明时使用： SingletonBehaviour&lt;GameManager&gt; 后使用时可直接使用： GameManager.Instance
/// 初始化使用Initialize
/// </summary>
public abstract class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
	public bool persistantBetweenScenes = true;
	
	protected static T _instance;
	
	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}

	protected virtual void Awake()
	{
		if ((_instance != null) && (persistantBetweenScenes))
		{
			// Only this component is removed, not its GameObject.
			Destroy(this);
            
			return;
		}

		_instance = (T)(object)this;
		Initialize();
       
		if (persistantBetweenScenes)
			DontDestroyOnLoad(this);
	}

	abstract protected void Initialize();
}
