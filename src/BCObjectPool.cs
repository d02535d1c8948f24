using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of GameObjects by name. Get*Async gives a pooled object, or a new copy of the prefab of
/// that name loaded through BCResource; it is always inactive and named after the prefab, and
/// the caller places and activates it. Push* takes an object back inactive. Bullets and nets are
/// copies of the prefabs InitBullet and InitNet give; any inactive one is handed out again.
/// </summary>
public class BCObjectPool : MonoBehaviour
{
    private static BCObjectPool _api;

    private readonly Dictionary<string, Stack<GameObject>> _pools = new Dictionary<string, Stack<GameObject>>();
    private readonly List<GameObject> _bullets = new List<GameObject>();
    private readonly List<GameObject> _nets = new List<GameObject>();
    private GameObject _bulletPrefab;
    private GameObject _netPrefab;

    public static BCObjectPool Api
    {
        get
        {
            if (_api == null)
            {
                GameObject go = new GameObject("_BCObjectPool");
                _api = go.AddComponent<BCObjectPool>();
                DontDestroyOnLoad(go);
            }
            return _api;
        }
    }

    public void GetEffectAsync(string effectName, Action<GameObject> onLoaded)
    {
        Get("effect/", effectName, onLoaded);
    }

    /// <summary>
    /// The medal effects: the callback gets the object with the values passed here.
    /// </summary>
    public void GetEffectAsync(string effectName, Action<GameObject, int, long, int, Vector3, float> onLoaded, int stationId, long goldReward, int fishKind, Vector3 gunPos, float shareTime = 0)
    {
        Get("effect/", effectName, (go) => onLoaded(go, stationId, goldReward, fishKind, gunPos, shareTime));
    }

    public void GetFishAsync(string fishName, Action<GameObject> onLoaded)
    {
        Get("fish/", fishName, onLoaded);
    }

    public void GetPathAsync(string pathName, Action<GameObject> onLoaded)
    {
        Get("path/", pathName, onLoaded);
    }

    public void GetSkillAsync(string skillName, Action<GameObject> onLoaded)
    {
        Get("skill/", skillName, onLoaded);
    }

    public void PushEffect(string effectName, GameObject go)
    {
        Push("effect/", effectName, go);
    }

    public void PushSkill(string skillName, GameObject go)
    {
        Push("skill/", skillName, go);
    }

    public void PushFish(string fishName, GameObject go)
    {
        Push("fish/", fishName, go);
    }

    public void PushPath(string pathName, GameObject go)
    {
        Push("path/", pathName, go);
    }

    public IEnumerator DelayPushEffect(float delay, string effectName, GameObject go)
    {
        yield return new WaitForSeconds(delay);
        PushEffect(effectName, go);
    }

    public IEnumerator DelayPushSkill(float delay, string skillName, GameObject go)
    {
        yield return new WaitForSeconds(delay);
        Push("skill/", skillName, go);
    }

    public void InitBullet(GameObject prefab, int count)
    {
        _bulletPrefab = prefab;
        Fill(_bullets, prefab, count);
    }

    public void InitNet(GameObject prefab, int count)
    {
        _netPrefab = prefab;
        Fill(_nets, prefab, count);
    }

    /// <summary>
    /// Every station shoots copies of the one bullet prefab.
    /// </summary>
    public GameObject GetBullet(int stationId)
    {
        return GetInactive(_bullets, _bulletPrefab);
    }

    public GameObject GetNet(int stationId)
    {
        return GetInactive(_nets, _netPrefab);
    }

    private void Get(string kind, string prefabName, Action<GameObject> onLoaded)
    {
        Stack<GameObject> pool;
        if (_pools.TryGetValue(kind + prefabName, out pool))
        {
            while (pool.Count > 0)
            {
                var go = pool.Pop();
                if (go != null)
                {
                    onLoaded(go);
                    return;
                }
            }
        }

        StartCoroutine(BCResource.Api.LoadPrefab(prefabName, (prefab) =>
        {
            var go = Instantiate(prefab, transform, false);
            go.name = prefabName;
            go.SetActive(false);
            onLoaded(go);
        }));
    }

    /// <summary>
    /// An object destroyed before its delayed push is skipped.
    /// </summary>
    private void Push(string kind, string prefabName, GameObject go)
    {
        if (go == null)
        {
            return;
        }
        go.SetActive(false);
        go.transform.SetParent(transform, false);
        Stack<GameObject> pool;
        if (!_pools.TryGetValue(kind + prefabName, out pool))
        {
            pool = new Stack<GameObject>();
            _pools.Add(kind + prefabName, pool);
        }
        pool.Push(go);
    }

    private void Fill(List<GameObject> list, GameObject prefab, int count)
    {
        while (list.Count < count)
        {
            var go = Instantiate(prefab, transform, false);
            go.SetActive(false);
            list.Add(go);
        }
    }

    private GameObject GetInactive(List<GameObject> list, GameObject prefab)
    {
        list.RemoveAll(x => x == null);
        var go = list.Find(x => !x.activeSelf);
        if (go == null)
        {
            go = Instantiate(prefab, transform, false);
            go.SetActive(false);
            list.Add(go);
        }
        return go;
    }
}
