/*
 * When this object's trigger meets a collider tagged rollOrturn, lowers the main camera by 4 units
 * and later raises it back. Both timings scale with the distance to that collider, and canslide
 * blocks a second run until the first has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CameraController : MonoBehaviour
{
	private bool canslide = true;

	float distance;
	void OnTriggerEnter(Collider other)
	{
		if (canslide)
		{
			if (other.CompareTag("rollOrturn"))
			{
			 distance = Vector3.Distance(transform.position, other.transform.position);
				canslide = false;
				StartCoroutine("Move");
			}
		}
	}

	IEnumerator Move()
	{
		Camera.main.transform.DOLocalMoveY(Camera.main.transform.localPosition.y - 4, distance/12);
		// For distance 24 the drop takes 2 s and the wait 3 s; because d/12 is shorter than d/8,
		// the drop ends first, so the +4 starts from the lowered height and the camera returns to
		// where it began.
		yield return new WaitForSeconds(distance/8);//通过距离动态设置还原时间
		Camera.main.transform.DOLocalMoveY(Camera.main.transform.localPosition.y + 4, 0.5f);
		StopCoroutine("Move");
		canslide = true;
		yield return 0;
	}
}
