/*
 * The instance getter finds or creates the one component of type T, registers it in
 * SingtonManage.SingletonList under a numeric key, then calls Initialize and sets Create.
 * SingletonRelease sends "Release" to every registered entry in ascending key order, then empties
 * the list. OnDestroy sets m_bDestroy, after which the getter returns null for that T instead of
 * creating a new object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Single
{
public class MonoSingleton<T> : MonoBehaviour  where T : MonoSingleton<T>
{
    private static bool DestroyStart = false;
    private static T _instance;

    public static T instance
    {
        get
        {
            // Destroy값이 true일 경우 null을 반환함
            if (m_bDestroy)
            {
                // m_bDestroy is static per closed generic type, so only this T stops resolving
                // after its destruction.
                return default;
            }

            // Instance 가 Null일 경우 
            if (_instance == null)
            {
                // T 타입의 오브젝트가 Null이라는 전제하에, 검색하여 할당
                _instance = FindObjectOfType(typeof(T)) as T;

                // Only when no object of type T exists in the scene is a new GameObject created to
                // host the component.
                if (_instance == null)
                {
                    // T 타입이 null이라는 전제하에 검색하여 Null일 경우 새로 생성함.
                    // 여기서 T (<- typeof(T)).Name 으로 체크하는 이유는 inspector창에 GameObject명으로 표기하기 위함.
                    _instance = new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
                }

                //Singleton을 Key Copmare로 한다.                
                int Key = 0;
                // The key comes from SingletonWeight by full type name; unknown types take the
                // running counter, e.g. counter 5 gives key 5 and becomes 6.
                if(!SingtonManage.SingletonWeight.TryGetValue(typeof(T).ToString(),out Key))
                {
                    Key = SingtonManage.CurSingletonKey;

                    SingtonManage.CurSingletonKey++;
                }

                SingtonManage.SingletonList.Add(Key, _instance);

                _instance.Initialize();

                _instance.Create = true;
            }

            return _instance;
        }
    }

    public bool Create;

    public static bool CreateCheck()
    {
        // The lookup goes through the registry by exact runtime type, so it never creates an
        // instance.
        var _target = SingtonManage.SingletonList.Values.ToList().Find(x => x.GetType() == typeof(T));

        if(_target == null)
        {
            return false;
        }
        else
        {
            T _instance = (T)_target;

            return _instance.Create && !_instance.m_bRelease;
        }
    }
    public static void SingletonRelease()
    {
        List<int> _DestroySingtonKey = SingtonManage.SingletonList.Keys.ToList();

        // Sorting makes release run by ascending key, so lower keys are released first.
        _DestroySingtonKey.Sort();

        foreach (int _Key in _DestroySingtonKey)
        {
            Type _type = SingtonManage.SingletonList[_Key].GetType();

            MLog.Log(LOG_LEVEL.LEVEL0,string.Format("{0} Key Sington Release {1}", _Key, _type));

            if (SingtonManage.SingletonList[_Key] != null)
            {
                SingtonManage.SingletonList[_Key].SendMessage("Release");
            }
        }

        SingtonManage.SingletonList.Clear();
    }

    public bool m_bRelease = false;

    public static bool m_bDestroy = false;

    protected virtual void Awake()
    {
        // Keeps the object alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    public virtual void OnDestroy()
    {
        MLog.Log(LOG_LEVEL.LEVEL3, string.Format("[{0}] OnDestroy", typeof(T)));

        if (!DestroyStart)
        {
            DestroyStart = true;
        }

        m_bDestroy = true;
        // Clearing _instance lets the getter's null check apply again, but with m_bDestroy set it
        // returns null.
        _instance = null;
    }

    public virtual void Initialize() 
    { 
        MLog.Log(LOG_LEVEL.LEVEL3, string.Format("[{0}] Initialize", typeof(T)));
    }

    public virtual void Release()
    {
        m_bRelease = true;

        MLog.Log(LOG_LEVEL.LEVEL3, string.Format("[{0}] Release", typeof(T)));
    }
}
}
