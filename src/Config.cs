/*
 * Moves inspector-assigned sounds, textures, materials and player details into static fields, then
 * applies them to tagged scene objects. Config.Start copies each underscore field into its static
 * twin and calls the nested Init methods. It also picks the ball texture at CurrentBallIndex. The
 * static Init reads only those statics, so it must run after Start. It skins the room, columns,
 * alleys, floor, borders, ball and banners once, guarded by Initialized, which BeforeInit clears.
 * It then starts a clip or fills the player panel depending on the loaded level. nextBall and
 * prevBall step through the ball textures with wrap-around.
 */
using UnityEngine;

[System.Serializable]
public class SoundsConfig
{
	public AudioClip _StartClip;
	static public AudioClip StartClip;
	
	public AudioClip _MainClip;
	static public AudioClip MainClip;
	
	public virtual void Init()
	{	
		StartClip = _StartClip;
		MainClip = _MainClip;
	}
}
/// <summary>
/// Balls is the list that the ball selection cycles through; Banners is filled by its own Init,
/// called from here.
/// </summary>
[System.Serializable]
public class TexturesConfig
{
	public BannerConfig _Banners;
	static public BannerConfig Banners;
	public Texture[] _Balls;
	static public Texture[] Balls;
	
	public virtual void Init()
	{
		Banners = _Banners;
		Banners.Init();
		
		Balls = _Balls;
	}
}
[System.Serializable]
public class BannerConfig
{
	public Texture _FrontBanner;
	static public Texture FrontBanner;
	public Texture _LeftBanner1;
	static public Texture LeftBanner1;
	public Texture _LeftBanner2;
	static public Texture LeftBanner2;
	public Texture _LeftBanner3;
	static public Texture LeftBanner3;
	public Texture _RightBanner1;
	static public Texture RightBanner1;
	public Texture _RightBanner2;
	static public Texture RightBanner2;
	public Texture _RightBanner3;
	static public Texture RightBanner3;
	
	/// <summary>
	/// Until this runs, the static banner textures stay null.
	/// </summary>
	public virtual void Init()
	{
		FrontBanner = _FrontBanner;
		LeftBanner1 = _LeftBanner1;
		LeftBanner2 = _LeftBanner2;
		LeftBanner3 = _LeftBanner3;
		RightBanner1 = _RightBanner1;
		RightBanner2 = _RightBanner2;
		RightBanner3 = _RightBanner3;
	}
}
[System.Serializable]
public class MaterialsConfig
{
	public Material _Alley;
	static public Material Alley;
	public Material _AlleyBorder;
	static public Material AlleyBorder;
	public Material _AlleyTopBorder;
	static public Material AlleyTopBorder;
	public Material _AlleyBorderCap;
	static public Material AlleyBorderCap;
	public Material _Floor;
	static public Material Floor;
	public Material _Roof;
	static public Material Roof;
	public Material _Walls;
	static public Material Walls;
	public Material _Back;
	static public Material Back;
	public Material _Colons;
	static public Material Colons;

	public virtual void Init()
	{
		Alley = _Alley;
		AlleyBorder = _AlleyBorder;
		AlleyTopBorder = _AlleyTopBorder;
		AlleyBorderCap = _AlleyBorderCap;
		Floor = _Floor;
		Roof = _Roof;
		Walls = _Walls;
		Back = _Back;
		Colons = _Colons;
	}
}
[System.Serializable]
public class Config : MonoBehaviour
{
	public SoundsConfig _Sounds;
	static public SoundsConfig Sounds;
	
	public TexturesConfig _Textures;
	static public TexturesConfig Textures;
	
	public MaterialsConfig _Materials;
	static public MaterialsConfig Materials;
	
	public GUISkin _Skin;
	static public GUISkin Skin;
	
	public int _EndShotDelay;
	static public int EndShotDelay;
	
	public string _PlayersName;
	static public string PlayersName;
	
	public Texture _PlayersPhoto;
	static public Texture PlayersPhoto;
	
	/// <summary>
	/// Guards Init so the scene is skinned once; BeforeInit resets it.
	/// </summary>
	static public bool Initialized;
	
	/// <summary>
	/// Static, so the chosen ball survives loading another scene in the same run.
	/// </summary>
	static public int CurrentBallIndex;
	static public Texture CurrentBallTexture;
	
	public virtual void Start()
	{
		Sounds = _Sounds;
		Sounds.Init();
		
		Textures = _Textures;
		Textures.Init();
		
		Materials = _Materials;
		Materials.Init();
		
		Skin = _Skin;
		
		EndShotDelay = _EndShotDelay;
		
		PlayersName = _PlayersName;
		PlayersPhoto = _PlayersPhoto;
		
		// Needs Balls to hold at least one texture and the index to be in range.
		CurrentBallTexture = TexturesConfig.Balls[CurrentBallIndex];
	}

	static public void Init()
	{
		if (!Initialized)
		{
			// Renderer.materials applies entry i to submesh i, so the order sets which room part
			// gets which material.
			Material[] mats = new Material[] { MaterialsConfig.Back, MaterialsConfig.Roof, MaterialsConfig.Walls, MaterialsConfig.Walls };
			GameObject.FindWithTag("room").renderer.materials = mats;
			
			GameObject[] colons = GameObject.FindGameObjectsWithTag("colons");
			for (int i = 0; i<colons.Length; i++)
			{
				colons[i].renderer.material = MaterialsConfig.Colons;
			}
			
			// The first material of the first alley found is kept in slot 0, and Alley goes into
			// slot 1; every alley gets this same pair.
			mats = new Material[] { GameObject.FindWithTag("alley").renderer.materials[0], MaterialsConfig.Alley };
			GameObject[] alleys = GameObject.FindGameObjectsWithTag("alley");
			for (int j = 0; j<alleys.Length; j++)
			{
				alleys[j].renderer.materials = mats;
			}
			
			GameObject.FindWithTag("ball_area").renderer.material = MaterialsConfig.Floor;
			
			GameObject[] caps = GameObject.FindGameObjectsWithTag("alley.border.cap");
			for (int i = 0; i<caps.Length; i++)
			{
				caps[i].renderer.material = MaterialsConfig.AlleyBorderCap;
			}
			
			GameObject[] borders = GameObject.FindGameObjectsWithTag("alley.border");
			for (int i = 0; i<borders.Length; i++)
			{
				borders[i].renderer.material = MaterialsConfig.AlleyBorder;
			}
			
			GameObject[] borders_top = GameObject.FindGameObjectsWithTag("alley.border.top");
			for (int i = 0; i<borders_top.Length; i++)
			{
				borders_top[i].renderer.material = MaterialsConfig.AlleyTopBorder;
			}
			
			GameObject.FindWithTag("ball").renderer.material.mainTexture = CurrentBallTexture;
			
			GameObject.FindWithTag("banner.front").renderer.material.mainTexture = BannerConfig.FrontBanner;
			GameObject.FindWithTag("banner.left.1").renderer.material.mainTexture = BannerConfig.LeftBanner1;
			GameObject.FindWithTag("banner.left.2").renderer.material.mainTexture = BannerConfig.LeftBanner2;
			GameObject.FindWithTag("banner.left.3").renderer.material.mainTexture = BannerConfig.LeftBanner3;
			GameObject.FindWithTag("banner.right.1").renderer.material.mainTexture = BannerConfig.RightBanner1;
			GameObject.FindWithTag("banner.right.2").renderer.material.mainTexture = BannerConfig.RightBanner2;
			GameObject.FindWithTag("banner.right.3").renderer.material.mainTexture = BannerConfig.RightBanner3;
			
			// Level 0 plays the start clip on the main camera; level 1 shows the player's photo
			// and name and plays the main clip from the ball's AudioSource.
			if (Application.loadedLevel == 0)
			{
				GameObject.FindWithTag("MainCamera").audio.clip = SoundsConfig.StartClip;
				GameObject.FindWithTag("MainCamera").audio.Play();
			}
			
			if (Application.loadedLevel == 1)
			{
				GameObject.FindWithTag("photo").guiTexture.texture = PlayersPhoto;
				GameObject.FindWithTag("name").guiText.text = PlayersName;
				
				GameObject.FindWithTag("ball").audio.clip = SoundsConfig.MainClip;
				GameObject.FindWithTag("ball").audio.Play();
			}
			
			Initialized = true;
		}
	}

	/// <summary>
	/// Clears the guard so the next Init applies everything again, for example to the objects of a
	/// newly loaded scene.
	/// </summary>
	static public void BeforeInit()
	{
		Initialized = false;
	}

	static public void nextBall()
	{
		// With three balls, index 2 wraps to 0; otherwise it steps forward by one.
		if (CurrentBallIndex == TexturesConfig.Balls.Length - 1)
			CurrentBallIndex = 0;
		else
			CurrentBallIndex++;
			
		CurrentBallTexture = TexturesConfig.Balls[CurrentBallIndex];
	}
	
	static public void prevBall()
	{
		// With three balls, index 0 wraps to 2; otherwise it steps back by one.
		if (CurrentBallIndex == 0)
			CurrentBallIndex = TexturesConfig.Balls.Length - 1;
		else
			CurrentBallIndex--;
			
		CurrentBallTexture = TexturesConfig.Balls[CurrentBallIndex];
	}
}
