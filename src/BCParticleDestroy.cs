/*
 * Schedules its GameObject's destruction DelayTime seconds ahead from each Update call.
 */
using UnityEngine;

public class BCParticleDestroy : MonoBehaviour {
    public float DelayTime=4f;
	public void Start () {
	}
	public void Update () {
        Destroy(gameObject, DelayTime);
	}
}
