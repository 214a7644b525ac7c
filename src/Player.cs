/*
 * Lets the player drag the ball with the mouse inside a lane strip and throw it, then follows it
 * with the main camera. Over ball_area the ball tracks the cursor and forceX and forceZ come from
 * how far it moved since the last sample; over push_ball with a negative forceZ the force is
 * applied and pushed is set. When Game raises a reset flag this object returns to its start
 * position and bumps Game.resetedCamAndBall, which Game waits on.
 */
using UnityEngine;

[System.Serializable]
public class Player : MonoBehaviour {
	public RaycastHit hit;
	public LayerMask mask;
	
	public Transform target;
	
	float prevZ;
	float prevX;
	
	public float forceZ;
	public float forceX;
	
	
	int counter = 0;
	int maxcount = 0;
	
	public static bool pushed = false;
	
	float my_x;
	float my_y;
	float my_z;
	
	public void Start(){
		pushed = false;
		counter = 0;
		// counter cycles 0 to 4, so the previous position is sampled every fifth Update.
		maxcount = 4;
		
		Vector3 velocity = target.rigidbody.velocity;
		velocity.z = 0;
		target.rigidbody.velocity = velocity;
		
		my_x = transform.position.x;
		my_y = transform.position.y;
		my_z = transform.position.z;
	}
	
	public void Update () {
		if (Game.res_game || Game.res_whole_game) {
			forceZ = 0;
			forceX = 0;
			
			transform.position = new Vector3(my_x, my_y, my_z);
			
			pushed = false;
			
			// Counts up on every Update while the flag stays set; Game finishes the reset when the
			// count equals 2.
			Game.resetedCamAndBall+=1;
		}
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		if(Physics.Raycast(ray, out hit, 1000, mask) && !pushed) {
			
			// Only a drag toward lower z (negative forceZ) launches the ball.
			if(hit.transform.tag == "push_ball" && forceZ < 0){
			
				Vector3 targetPos = target.position;
				targetPos.z = 20.85f;
				target.position = targetPos;
				
				
				target.rigidbody.AddForce(new Vector3(forceX, 0, forceZ), ForceMode.Force);
				targetPos = target.position;
				targetPos.y = 0.437f;
				target.position = targetPos;
				pushed = true;
				
				Vector3 angular = target.rigidbody.angularVelocity;
				angular.x = -20;
				target.rigidbody.angularVelocity = angular;
				
			} else if(!pushed && hit.transform.tag == "ball_area") {
			
				// The ball follows the cursor only for x between -6 and -4.6 and z below 22.
				if(hit.point.x > -6 && hit.point.x <-4.6f && hit.point.z < 22)target.position  = hit.point;
				
				
					Vector3 areaPos = target.position;
					areaPos.y = 0.437f;
					target.position = areaPos;
					
					
					target.rigidbody.angularVelocity = new Vector3(0, 0, 0);
					
					// Force scales the movement since the last sample, e.g. prevZ 21.0 and hit z
					// 20.9 give (21.0 - 20.9) * -20000 = -2000.
					forceZ =  (prevZ - hit.point.z) *  -20000 ;
				
					forceX =  (prevX - hit.point.x) *  -10850 ;
				
				if(counter==maxcount)
				{
					prevZ = hit.point.z;
					prevX = hit.point.x;
				}
			}
		}
		
		if(pushed){
			
			// Caps speed along -z at 17 units per second.
			if(target.rigidbody.velocity.z < -17) {
				Vector3 velocity = target.rigidbody.velocity;
				velocity.z = -17;
				target.rigidbody.velocity = velocity;
			}
			
		}
		
		// Camera trails the ball slightly behind and above until the camera's z reaches 5.5.
		if(pushed && Camera.main.transform.position.z > 5.5f ){
			
			Vector3 camPos = Camera.main.transform.position;
			camPos.z = target.transform.position.z + 0.8f;
			camPos.y = target.transform.position.y + 0.4f;
			camPos.x = target.transform.position.x;
			Camera.main.transform.position = camPos;
			
			
		}
		
		if(counter ==maxcount)
			counter=0;
		else
			counter++;
		
	}
}
