/*
 * Turns this object each frame, after movement, to face its target.
 */
using UnityEngine;

public class CastleLookAt : MonoBehaviour
{
	public Transform target;

	void Start()
	{

	}

	void Update()
	{

	}

	void LateUpdate()
	{
		transform.LookAt(target.position);
	}
}
