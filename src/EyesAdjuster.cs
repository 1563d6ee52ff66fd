/*
 * Makes a pair of sprite eyes follow a target and blink. Start runs two coroutines. One moves each
 * pupil toward the target every 0.02 s, clamped to its eye's radius. The other periodically shows
 * a half-closed sprite and then a closed sprite. LookAtStop halts both coroutines and centres the
 * pupils; LookAtStart runs them again.
 */
using System.Collections;

using UnityEngine;

public class EyesAdjuster : MonoBehaviour {
	[SerializeField, Tooltip("Ціль погляду")]
	private Transform target;
	public Transform rightEye;
	public Transform rightPupil;
	public Transform leftEye;
	public Transform leftPupil;
	[Tooltip ("Допоміжний об'єкт для корекції позицій зрачків, ставиться між зрачками")]
	public Transform adjustmentPoint;
	public SpriteRenderer eyesHalfClosed;
	public SpriteRenderer eyesClosed;
	private Vector3 delta;
	private Vector3 direction;
	[Range (0, 0.1f)] 
	public float rightBorderRadius = 0.08f;
	[Range (0, 0.1f)]
	public float leftBorderRadius = 0.08f;

	public bool canToBlink = true;
	public float blinkingInterval = 5f;

	void Start () {
		LookAtStart ();
	}

	IEnumerator UpdatePupilsPosition () {
		while (true) {
			// Direction is measured from adjustmentPoint rather than from each eye, so both pupils
			// shift in parallel instead of converging.
			direction = target.position - adjustmentPoint.position;

			// Example: target 1 unit right and radius 0.08 gives a pupil 0.08 right of the eye
			// centre; a target only 0.05 away moves it 0.05.
			delta = Vector3.ClampMagnitude (direction, rightBorderRadius);
			rightPupil.transform.position = rightEye.position + delta;

			delta = Vector3.ClampMagnitude (direction, leftBorderRadius);
			leftPupil.transform.position = leftEye.position + delta;

			yield return new WaitForSeconds (0.02f);
		}
	}

	/// <summary>
	/// Each cycle waits blinkingInterval, then shows half-closed for 0.04 s and closed for 0.04 s
	/// before reopening.
	/// </summary>
	IEnumerator Blink () {
		while (true) {
			yield return new WaitForSeconds (blinkingInterval);
			eyesHalfClosed.enabled = true;
			yield return new WaitForSeconds (0.04f);
			eyesHalfClosed.enabled = false;
			eyesClosed.enabled = true;
			yield return new WaitForSeconds (0.04f);
			eyesClosed.enabled = false;
		}
	}

	public void SetTarget(Transform target) {
		this.target = target;
	}

	/// <summary>
	/// StopAllCoroutines also ends blinking; calling LookAtStart without this first would start a
	/// second pair of loops running alongside.
	/// </summary>
	public void LookAtStop() {
		StopAllCoroutines ();
		rightPupil.position = rightEye.transform.position;
		leftPupil.position = leftEye.transform.position;
	}

	public void LookAtStart() {
		StartCoroutine (UpdatePupilsPosition ());
		if (canToBlink) {
			StartCoroutine (Blink ());
		}
	}

	void Update () {
		
	}
}
