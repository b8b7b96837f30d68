/*
 * Sways a leaves transform back and forth about its X axis between a minimum and maximum angle,
 * with WindManager scaling the speed and range through SetSway.
 */
using UnityEngine;

public class Tree : MonoBehaviour {

	public Transform leaves;

	public float maximumAngle;
	public float minimumAngle;

	public float speed;

	public float currentAngle;

	int direction = 1;

	Vector3 rotateVector;

	float currentMaxAngle;
	float currentMinAngle;
	float currentSpeed;

	// Use this for initialization
	void Start () {
		currentSpeed = speed;
		currentMaxAngle = maximumAngle;
		currentMinAngle = minimumAngle;
	}

	public void SetSway(float percentage) {
		leaves.transform.rotation = Quaternion.identity;
		currentAngle = 0;

		// For example, percentage 0.5 halves the speed and both bounds.
		currentSpeed = speed * percentage;
		currentMaxAngle = maximumAngle * percentage;
		currentMinAngle = minimumAngle * percentage;
	}

	// Update is called once per frame
	void Update () {
		// currentAngle bounces between the bounds and is applied through Rotate as a per-frame
		// increment, not as an absolute angle.
		currentAngle += direction * currentSpeed * Time.deltaTime;

		if(direction == 1) {
			if(currentAngle > currentMaxAngle) {
				direction = -1;
				currentAngle = currentMaxAngle;
			}
		} else {
			if(currentAngle < currentMinAngle) {
				direction = 1;
				currentAngle = currentMinAngle;
			}			
		}

		rotateVector.x = currentAngle;

		leaves.Rotate(rotateVector);
	}
}
