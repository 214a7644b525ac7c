/*
 * Tracks one pin: it plays a fall sound when the pin tips, counts the pin once when it drops low,
 * and handles both kinds of reset. Update compares rotation.z with 0.26; isDown latches until the
 * value falls back below it, and counter caps the sound at three plays. A pin whose y drops under
 * 0.45 adds one to Game.countOfBowls, and down stops a second count. On Game.res_whole_game the
 * pin returns to the position and rotation saved in Start. On Game.res_game only a fallen pin is
 * moved out to z 2000. Both paths increment Game.resetedBowls.
 */
using UnityEngine;

[System.Serializable]
public class Bowl : MonoBehaviour
{
	public AudioClip bawlSound;
	public bool isDown = false;
	public bool down = false;
	
	public bool runOne = false;
	
	public int counter = 0;
	
	private bool sentOnce = true;
	
	private float my_x;
	private float my_y;
	private float my_z;
	private float my_rx;
	private float my_ry;
	private float my_rz;
	
	public virtual void Start()
	{
		my_x = transform.position.x;     
    	my_y = transform.position.y;
    	my_z = transform.position.z;
    	// Only the x, y and z parts of the rotation quaternion are saved and later restored.
    	my_rx = transform.rotation.x;
    	my_ry = transform.rotation.y;
    	my_rz = transform.rotation.z;
	}
	
	public virtual void Update()
	{
		if (transform.rotation.z > 0.26f && !isDown && counter < 3)
		{
			audio.PlayOneShot(bawlSound);
			isDown = true;
			counter++;
		}
		
		if (isDown == true)
		{
			if (transform.rotation.z < 0.26f)
			{
				isDown = false;
			}
		}
		
		if (down == false)
		{
			if (transform.position.y < 0.45f)
			{
				Game.countOfBowls++;
				down = true;
			}
		}
		
		if (Game.res_whole_game == true)
		{
			rigidbody.velocity = new Vector3(0,0,0);
			rigidbody.angularVelocity = new Vector3 (0,0,0);
			Vector3 position = transform.position;
			position.x = my_x;
			transform.position = position;
			position = transform.position;
			position.y = my_y;
			transform.position = position;
			position = transform.position;
			position.z = my_z;
			transform.position = position;
			Quaternion rotation = transform.rotation;
			rotation.x = my_rx;
			transform.rotation = rotation;
			rotation = transform.rotation;
			rotation.y = my_ry;
			transform.rotation = rotation;
			rotation = transform.rotation;
			rotation.z = my_rz;
			transform.rotation = rotation;
			isDown = false;
			down = false;
			Game.resetedBowls++;
		}
			
		// Clearing down here means a fallen pin is counted toward Game.resetedBowls only once for
		// this reset.
		if (Game.res_game == true && down == true)
		{
			Vector3 position = transform.position;
			position.z = 2000;
			transform.position = position;
			Game.resetedBowls++;
			down = false;
		}
	}
	
	static public void reset()
	{
	}
}
