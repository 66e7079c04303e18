/*
 * Walks a menu zombie forward with its Walk animation and, once its local z passes 5.2, puts it
 * back at a random start x, looping for as long as it is enabled.
 */
using UnityEngine;

public class ZALVITIAMenuZombieHelper : MonoBehaviour
{
	public Animator animator;
	public float speed;
	private float setSpeed;

	void Awake ()
	{
		setSpeed = speed;
	}
	
	void OnEnable () 
	{
		animator = transform.GetComponent<Animator>();
		animator.SetBool("Walk", true);

		// Awake keeps the inspector speed, so each enable jitters from that base instead of piling
		// up; for example, 0.05 becomes a value from 0.04 to 0.061.
		speed = setSpeed + Random.Range(-0.01f, 0.011f);
	}

	void Update () 
	{	
		Move();
	}//Update

	void Move()
	{
		transform.Translate(Vector3.forward * Time.deltaTime * speed);

		if(transform.localPosition.z > 5.2f)
		{
			Reset();
		}
	}//Move

	void Reset()
	{
		transform.localPosition = new Vector3(Random.Range(-45.5f, -44.1f), -13.5f, 2f);
	}//Reset
}//eoclass ZALVITIAMenuZombieHelper
