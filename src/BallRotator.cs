/*
 * Keeps the object's animation looping by restarting it whenever it stops.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BallRotator : MonoBehaviour
{
	public virtual void Update()
	{
		if (!animation.isPlaying)
		{
			animation.Play();
		}
	}
}
