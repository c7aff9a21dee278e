using System.Collections.Generic;
using UnityEngine;

namespace Single
{
/// <summary>
/// MonoSingleton 등록부: SingletonWeight 에 (전체 타입 이름) 있는 타입은 그 key, 없는 타입은 CurSingletonKey 를 받는다.
/// SingletonRelease 는 key 오름차순으로 Release.
/// </summary>
public static class SingtonManage
{
    public static Dictionary<string, int> SingletonWeight = new Dictionary<string, int>();

    public static int CurSingletonKey = 0;

    public static Dictionary<int, MonoBehaviour> SingletonList = new Dictionary<int, MonoBehaviour>();
}
}
