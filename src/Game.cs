/*
 * Runs a ten-pin bowling scoreboard: it watches each throw through shared static flags, records
 * the pins each ball knocked down, marks strikes and spares, and drives the reset of ball and pins
 * between throws. Other components talk to it through static fields: ballPushed starts scoring a
 * throw, countOfBowls and resetedBowls carry pin counts, and res_game or res_whole_game ask for a
 * reset, which Player answers by bumping resetedCamAndBall. Update waits a delay after each throw,
 * stores the ball in shotRes, advances the push or the frame, and recomputes strike and spare
 * bonuses. endGame does a last recount and returns to scene 0.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Game : MonoBehaviour {
	
	public static bool blockBowls = false;
	/// <summary>
	/// Cumulative pins down in the current frame over both balls; it is compared with 10 for strike
	/// or spare, and a second ball's own count is derived from it.
	/// </summary>
	public static int countOfBowls = 0;
	public static int tempCountOfBowls=0;
	public static int totalCountOfBowls = 0;
	public static string downBowls;
	public static bool res_game = false;
	public static bool res_whole_game = false;
	public static int resetedBowls = 0;
	/// <summary>
	/// Counts Player updates made while a reset flag is set; Update finishes the reset when it
	/// equals 2.
	/// </summary>
	public static int resetedCamAndBall = 0;
	public static bool ballPushed = false;
	/// <summary>
	/// 1 for the first ball of a frame, 2 for the second; bonus frames stay at 1.
	/// </summary>
	public static int countOfPush = 0;
	
	public static int currentFrame = 1;
	/// <summary>
	/// Last frame to play: 10, raised to 12 by a tenth-frame strike or to 11 by a tenth-frame
	/// spare.
	/// </summary>
	public static int maxFrames=10;

	/// <summary>
	/// Pins per ball in throw order; Start seeds index 0 with a 0, so real balls start at index 1
	/// and a 0 in strikeBalls or spareBalls can mean no mark.
	/// </summary>
	public static List<int> shotRes = new List<int>();
	
	/// <summary>
	/// Per frame, the shotRes index of the strike ball or of the spare's second ball; 0 means none.
	/// </summary>
	int[] strikeBalls;
	int[] spareBalls;
	
	int strike = 0;
	int spare = 0;
	int strikeBawls = 0;
	int spareBawls=0;
	int nextAdded = 0;
	bool isStrike = false;
	bool isSpare = false;
	bool bonusStrike = false;
	bool bonusSpare = false;
	public static bool isApplaus = false;
	public static int delayCounter = 0;
	bool readyToReset = false;


	
	/// <summary>
	/// Indices 1 to 10 hold frame scores, 11 and 12 the bonus balls after a tenth-frame mark; index
	/// 0 is unused.
	/// </summary>
	public static int[] frameScore;
	
	GameObject my_GUI;
	GameObject my_GUI_total;
	public GUIText[] my_GUI_frames;
	GameObject my_name, my_photo, spareMess, strikeMess;
	float timeCounter = 0;
	
	
	public void Start() {

		Config.BeforeInit(); 
		Config.Init();


		maxFrames=10;
		shotRes.Add (0);
		frameScore = new int[13];

		frameScore[1]=0;
		frameScore[2]=0;
		frameScore[3]=0;
		frameScore[4]=0;
		frameScore[5]=0;
		frameScore[6]=0;
		frameScore[7]=0;
		frameScore[8]=0;
		frameScore[9]=0;
		frameScore[10]=0;
		frameScore[11]=0;
		frameScore[12]=0;


		strikeBalls = new int[13];
		spareBalls = new int[13];
		
		my_GUI = GameObject.Find("my_ui");
		my_name = GameObject.Find("my_ui/name");
		my_photo = GameObject.Find("my_ui/photo");
		spareMess = GameObject.Find("spare_message");
		strikeMess = GameObject.Find("strike_message");
		my_GUI_total = GameObject.Find("my_ui/total");
		
		// resetFrames writes to my_GUI_total, so it must run after the Find calls above.
		resetFrames();
		strike = spare = 0;
		isStrike = isSpare = false;
		timeCounter = 0;
		
		
		var pos = my_GUI.transform.position;
		pos.y = 1;
		my_GUI.transform.position = pos;
		
		countOfBowls = 0;
		resetedBowls = 0;
		ballPushed = false;
		delayCounter = 0;
		readyToReset = false;
		countOfPush = 1;
		currentFrame = 1;
		resetedCamAndBall = 0;
		// Armed so the first all-pins-down check of a throw plays applause and picks strike or
		// spare once.
		isApplaus = true;
		tempCountOfBowls = 0;
    }
    
    public void Update () {
		timeCounter+=Time.deltaTime;
		
		// Shot logic runs in ticks of roughly 0.1 s, so Config.EndShotDelay is counted in ticks,
		// not frames.
		if(timeCounter>0.1f){
			timeCounter=0;
		
			if(ballPushed) {
		    	
		    	// countOfPush tells the two apart: 10 pins on the first ball is a strike, on the
		    	// second a spare.
		    	if (countOfBowls == 10 && isApplaus){
		    		Ball.playApplaus();
		    		isApplaus = false;
		    		if(countOfPush == 1){
		    			isStrike = true;
		    			strikeMess.guiTexture.enabled = true;
		    			strikeMess.animation.Play();
		    		}else{
		    		    spareMess.guiTexture.enabled = true;
		    		    spareMess.animation.Play();
		    			isSpare = true;
		    		}
		    	
		    	}
		    	if(delayCounter< Config.EndShotDelay)delayCounter++;
		    	else{
		    		ballPushed = false;
		    		delayCounter = 0;
		    		
		    		Debug.Log("Calcular tirada "+currentFrame+":"+countOfBowls);
		    		
		    		// Holds the frame's raw pin count; the recount below replaces it with strike
		    		// or spare totals.
		    		frameScore[currentFrame] = countOfBowls;
		    		if(!res_game && !res_whole_game) {
		    			// Frames 1 to 10 take the regular two-ball path; higher frames are single
		    			// bonus balls.
		    			if(currentFrame<11){
			    			GameObject myGUIShot = GameObject.Find("my_ui/f"+currentFrame+"_"+countOfPush);
			    			
			    			// A second ball's own count is the frame total minus the first ball,
			    			// e.g. 7 then 10 down stores 3.
			    			if(countOfPush == 2)shotRes.Add(countOfBowls-shotRes[(shotRes.Count)-1]);
			    			else shotRes.Add(countOfBowls);
			    			
			    	
			    			// Strike shows X, a second ball reaching 10 shows /, e.g. 7 then 3
			    			// shows 7 and /.
			    			if(shotRes[(shotRes.Count)-1] ==10 && countOfPush == 1)
			    				myGUIShot.guiText.text = "X";
			    			else if(countOfBowls==10)
			    				myGUIShot.guiText.text = "/";
			    			else
			    				myGUIShot.guiText.text = ""+shotRes[(shotRes.Count)-1];
			    			
			    			// An open first ball keeps the frame and resets only the ball; a
			    			// 10-pin first ball or any second ball ends the frame.
			    			if(countOfPush!=2 && countOfBowls!=10){
				    			countOfPush++;
				    			ResetGame();
				    		}else {
				    			if(isStrike){
				    				isStrike =false;
				    				strikeBalls[currentFrame]=shotRes.Count-1;
				    				// A tenth-frame strike adds two bonus frames, one per bonus
				    				// ball.
				    				if(currentFrame==10){
				    					bonusStrike = true;
				    					maxFrames+=2;
				    				}
				    			}
				    			
				    			if(isSpare){
				    				isSpare =false;
				    				spareBalls[currentFrame]=shotRes.Count-1;
				    				if(currentFrame==10){
				    					 bonusSpare = true;
				    					 maxFrames++;
				    				 }
				    			}
				    			
				    			countOfPush=1;
				    			
				    			if(currentFrame!=maxFrames){ 
				    			currentFrame++;
				    			ResetWholeGame();
				    			}else  {
				    			 endGame();
				    			 }
				    			
				    		}
				    	updateUIResTable();
				    	
				    	
			    		}else {
			    			
			    			
			    			GameObject myGUIShotB = null;
			    			
			    			if(countOfPush == 2)shotRes.Add(countOfBowls-shotRes[(shotRes.Count)-1]);
			    			else shotRes.Add(countOfBowls);
			    			
				    	
				    	// Bonus balls go into tenth-frame cells: after a spare the single bonus
				    	// shows in f11_1; after a strike the first shows in f10_2 and the second
				    	// in f11_1.
				    	if(bonusSpare){
				    		myGUIShotB = GameObject.Find("my_ui/f"+(currentFrame)+"_1");
				    		bonusSpare = false;
				    		}
				    	else if(bonusStrike){
				    			if(currentFrame==11){
				    			myGUIShotB = GameObject.Find("my_ui/f10_2");
				    			}
				    			if(currentFrame==12){
				    			myGUIShotB = GameObject.Find("my_ui/f11_1");
				    			bonusStrike = false;
				    			}
				    		}
				    	
				    	
				    	// A strike on a bonus ball is recorded like a regular one; in frame 11 it
				    	// re-sets bonusStrike.
				    	if(isStrike){
			    			isStrike =false;
			    			strikeBalls[currentFrame]=shotRes.Count-1;
			    			if(currentFrame==11){
			    				bonusStrike = true;
			    			}
			    		}
				    			
			    			
			    			if(shotRes[(shotRes.Count)-1] ==10 && countOfPush == 1)
			    				myGUIShotB.guiText.text = "X";
			    			else if(countOfBowls==10)
			    				myGUIShotB.guiText.text = "/";
			    			else
			    				myGUIShotB.guiText.text = ""+shotRes[(shotRes.Count)-1];
			    				
			    				
			    			if(currentFrame!=maxFrames){ 
			    				currentFrame++;
			    				ResetWholeGame();
			    			}else  {
			    				endGame();
			    			}
			    			
			    			
			    			updateUIResTable();
			    			
			    		}
		    		}
		    		// Re-armed so the next throw can trigger applause again.
		    		isApplaus = true;
					// Recounts every marked frame from shotRes: a strike adds the next two balls,
					// a spare adds the ball after it. E.g. shotRes 0,10,3,4 gives frame 1 = 10+3+4
					// = 17. Indexes past the balls thrown so far throw and are swallowed, leaving
					// the old value.
					for(int i=1;i<frameScore.Length;i++){
						int add=0;
						if(strikeBalls[i] != 0){
							add = strikeBalls[i];
							try {
								frameScore[i] = shotRes[add]+shotRes[add+1]+shotRes[add+2];
							} catch (System.Exception) {}
						}
						else if(spareBalls[i] != 0){
							add = spareBalls[i];
							try {
								// With 7, 3, then 5, the spare index points at the 3, so 3+7+5 =
								// 15.
								frameScore[i] = shotRes[add]+shotRes[add-1]+shotRes[add+1];
							} catch (System.Exception) {}
						}
		    		}
		    		updateUIResTable();
		    	}
		    }	
		}
		
		
		// Reset handshake: once Player has counted two updates under a reset flag and resetedBowls
		// has reached countOfBowls (or nothing fell), flags and counters clear,
		// BlockPanel.openBlock is called and the messages hide.
		if(resetedCamAndBall==2){
			if (resetedBowls >= countOfBowls || countOfBowls==0) {
				delayCounter = 0;
				res_game = false;
				res_whole_game= false;
				countOfBowls = 0;
				resetedBowls = 0;
				BlockPanel.openBlock();
				resetedCamAndBall = 0;
				spareMess.guiTexture.enabled = false;
				strikeMess.guiTexture.enabled = false;
			}
		}
    }
    
    /// <summary>
    /// Requests a ball-only reset before the frame's second ball; the flag is cleared by the
    /// handshake in Update.
    /// </summary>
    public static void ResetGame() {
    	res_game = true;//ResetedGame yes
    	delayCounter = 0;
    }
    
    /// <summary>
    /// Requests a reset between frames; Update clears it the same way as ResetGame.
    /// </summary>
    public static void ResetWholeGame() {
    	delayCounter = 0;
    	res_whole_game = true;//ResetedGame yes
    }
    
   
    /// <summary>
    /// Repeats Update's bonus recount so the final table includes every available bonus before
    /// scene 0 loads.
    /// </summary>
    public void endGame () {
    	for(int i=1;i<frameScore.Length;i++){
			int add=0;
			if(strikeBalls[i] != 0){
				add = strikeBalls[i];
				try {
					frameScore[i] = shotRes[add]+shotRes[add+1]+shotRes[add+2];
				} catch (System.Exception) {}
			}
			else if(spareBalls[i] != 0){
				add = spareBalls[i];
				try {
					frameScore[i] = shotRes[add]+shotRes[add-1]+shotRes[add+1];
				} catch (System.Exception) {}
			}
			
			
		}
		
		updateUIResTable();
    	Application.LoadLevel(0);
    }
    
     public void resetFrames () {
    	for (int i=0; i<my_GUI_frames.Length; i++)
      		my_GUI_frames[i].guiText.text = "";
      		
      	my_GUI_total.guiText.text = "0";
    }
    
     /// <summary>
     /// Writes labels f1 to fN, with N capped at 10, and sums them into the total, so entries 11
     /// and 12 count only through the strike or spare recount. A missing label is skipped by the
     /// catch.
     /// </summary>
     public void updateUIResTable () {
     	int tempScore = 0;
		
		int add = currentFrame;
		if(currentFrame>10)add = 10;
		for(int x=1;x<add+1;x++){
			
			
			try {
				GameObject myResTable = GameObject.Find("my_ui/f"+x);
				myResTable.guiText.text = ""+frameScore[x];
			} catch (System.Exception) {}
			
			tempScore=tempScore+frameScore[x];
			
			
			
		}
		totalCountOfBowls = tempScore;
		my_GUI_total.guiText.text = ""+totalCountOfBowls;
     }
     
     public void OnGUI() {
 		// Top-right 150x55 button with a 10 px margin; returns to scene 0 at any time.
 		if(GUI.Button(new Rect(Screen.width - 150 - 10, 10, 150, 55), "Menu", Config.Skin.button))
 			Application.LoadLevel(0);
	
	}
}
