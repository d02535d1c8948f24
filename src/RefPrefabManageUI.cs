using UnityEngine;

/// <summary>
/// Holds a reference to a prefab or its instance; GameActivator keeps the UI atlas in it.
/// </summary>
public class RefPrefabManageUI : MonoBehaviour
{
    public GameObject objectReference;
}
