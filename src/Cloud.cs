/*
 * Moves a cloud horizontally in an endless loop toward the opposite side of where it starts.
 * InitCloud must run before StartCloud, because the coroutine reads the cached positions and times
 * that InitCloud stores, and ReleaseCloud stops the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Cloud : MonoBehaviour {
	float moveTime;
	float delayTime;

	bool toRight;
	Vector2 endPos,startPos;
	public void InitCloud(float moveTime, float delayTime) {
		this.moveTime = moveTime;
		this.delayTime = delayTime;

		startPos = transform.localPosition;
		// A cloud starting at negative x travels right toward x 550; at zero or positive x it
		// travels left toward -550, keeping its y.
		toRight = transform.localPosition.x < 0? true : false;
		endPos = new Vector2(toRight? 550 : -550, transform.localPosition.y);
	}

	public void ReleaseCloud() {
		StopAllCoroutines();
	}
	public void StartCloud() {
		StopAllCoroutines();
		StartCoroutine(MoveCloud());
	}

	IEnumerator MoveCloud() {
		while(true) {
			transform.localPosition = startPos;
			yield return new WaitForSeconds(delayTime);
			float currTime = 0;
			while(currTime < moveTime) {
				currTime += Time.deltaTime;
				transform.localPosition = Vector2.Lerp(startPos,endPos,currTime/moveTime);
				yield return null;
			}
			transform.localPosition = endPos;
		}
	}

}
