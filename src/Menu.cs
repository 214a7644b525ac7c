/*
 * Main menu: fades a full-screen light overlay out, offers Play and ball-selection buttons, and
 * fades the overlay back in before loading scene 1. Awake sizes the overlay and spawns the Conf
 * prefab if Config is not initialized; Start and OnGUI then run Config.BeforeInit and Config.Init.
 * lightEffFwd selects the fade direction and newSceneLoading makes the load happen once.
 */
using UnityEngine;

[System.Serializable]
public class Menu : MonoBehaviour {
	public GameObject Conf;

	bool lightEffFwd=false;
	bool newSceneLoading = true;
		
	public void Awake () {
	
	// Stretches the tagged overlay to the screen size and centres it.
	Vector3 scale = GameObject.FindWithTag("light.effect").guiTexture.transform.localScale;
	scale.x =  Screen.width;
	scale.y =  Screen.height;
	GameObject.FindWithTag("light.effect").guiTexture.transform.localScale = scale;
	
	Vector3 pos = GameObject.FindWithTag("light.effect").guiTexture.transform.position;
	pos.x =  (Screen.width/2);
	pos.y =  (Screen.height/2);
	GameObject.FindWithTag("light.effect").guiTexture.transform.position = pos;
	
			if(!Config.Initialized)
			Instantiate(Conf, new Vector3(0,0,0), Quaternion.identity);
	}

	public void Start () {
	Config.BeforeInit();
		
	}

	public void OnGUI () {
	
		Config.Init();

		
		if(Config.Initialized){
		
			// Fading out: alpha drops 0.02 per OnGUI call, which can run several times a frame;
			// any alpha outside 0 to 2 snaps to 0.
			if(!lightEffFwd){
				
				Color color = GameObject.FindWithTag("light.effect").guiTexture.color;
				if(GameObject.FindWithTag("light.effect").guiTexture.color.a >0 && GameObject.FindWithTag("light.effect").guiTexture.color.a <2)
				color.a -= 0.02f;
				else color.a = 0;
				GameObject.FindWithTag("light.effect").guiTexture.color = color;
			
			
			}
		}
			
		if(Config.Initialized){

			if(lightEffFwd){
				// Fading in: alpha rises 0.02 per call until it reaches 2, then scene 1 loads.
				if(GameObject.FindWithTag("light.effect").guiTexture.color.a < 2 && GameObject.FindWithTag("light.effect").guiTexture.color.a >=0 ){
					Color color = GameObject.FindWithTag("light.effect").guiTexture.color;
					color.a += 0.02f;
					GameObject.FindWithTag("light.effect").guiTexture.color = color;
				}else if(newSceneLoading) {
					
					newSceneLoading = false;
					Application.LoadLevel(1);
					
				}
			}
			
		}
		
		// Buttons show only once alpha is exactly 0, i.e. after the fade-out ends.
		if(GameObject.FindWithTag("light.effect").guiTexture.color.a == 0){
		// Each button acts only when scene 1 is fully streamed and loadable.
		if(GUI.Button(new Rect(10, Screen.height - 120  -10 - 195, 150, 65), "PLAY", Config.Skin.button))
			if( Application.GetStreamProgressForLevel(1)==1) if( Application.CanStreamedLevelBeLoaded(1))lightEffFwd=true;
		
		if(GUI.Button(new Rect(10, Screen.height - 120 - 130, 150, 55), "Prev Ball", Config.Skin.button))
			if( Application.GetStreamProgressForLevel(1)==1) if( Application.CanStreamedLevelBeLoaded(1)) {
				Config.prevBall();
				// Shows the newly chosen texture on the preview ball.
				GameObject.FindWithTag("ball").renderer.material.mainTexture = Config.CurrentBallTexture;
				}
		
		if(GUI.Button(new Rect(10, Screen.height - 120 - 65, 150, 55), "Next Ball", Config.Skin.button))
			if( Application.GetStreamProgressForLevel(1)==1) if( Application.CanStreamedLevelBeLoaded(1)) {
				Config.nextBall();
				GameObject.FindWithTag("ball").renderer.material.mainTexture = Config.CurrentBallTexture;
				}

			

		
		}

	}
	
}
