using UnityEngine;

[System.Serializable]
public class chamferbox : MonoBehaviour
{
	
	public float xRotateSpeed;
	public float yRotateSpeed;
	public float zRotateSpeed;
	// Apply this as a component to a game object
	// It will spin the game object at a constant rate defined by the editor parameters
	// and will continue to do this for the entire life of the object

	public chamferbox () {
		// These defaults are replaced by any values set in the inspector.
		xRotateSpeed = 10;
		yRotateSpeed = 10;
		zRotateSpeed = 10;
	}

	// Use this for initialization
	public virtual void Start () {

	}
	
	// Update is called once per frame
	public virtual void Update () {
		// The speeds are degrees per second on each axis. Scaling by deltaTime keeps the spin
		// independent of frame rate.
		transform.Rotate((xRotateSpeed * Time.deltaTime) , (yRotateSpeed * Time.deltaTime), (zRotateSpeed * Time.deltaTime));
	}
}
