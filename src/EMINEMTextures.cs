using UnityEngine;
using System.Collections;

public class EMINEMTextures : MonoBehaviour 
{
	public string worldName = string.Empty;
	public string levelName = string.Empty;
	/// <summary>
	/// Box extents from the object's position, in the order left, up, right, down.
	/// </summary>
	public Vector4 minDistance = new Vector4(80, 80, 80, 80); 
	
	private bool hasFG = true;
	private bool hasBG = true;
	
	private Vector3 left;                      
	private Vector3 upper;
	private Vector3 right;
	private Vector3 lower;
	
	private Vector3 LL;                               
	private Vector3 UL;
	private Vector3 UR;
	private Vector3 LR;
	private Vector3 LL2;                               
	private Vector3 UL2;
	private Vector3 UR2;
	private Vector3 LR2;

	private float boxMaximumDistance;
	
	public bool debugBox = false;
	public Color debugBoxColor = Color.red;
	
	private string path; //Folder the asset bundles are loaded from
	private AssetBundle myBundle;//Source for the bundled textures
	
	public Renderer rendererFG; //The foreground renderer
	private static bool bgLoading = false;
	private static bool fgLoading = false;
	
	private AssetBundleRequest myRequestFG;
	private AssetBundleRequest myRequestBG;

	public Renderer rendererBG; //The background renderer		
	
	private bool initialWait = true;
	
	private Texture2D textureFGToLoad;
	private string pathNameFG;
	private Texture2D textureBGToLoad;
	private string pathNameBG;
	
	public Texture2D transparantTexture;//Transparent texture used for when the texture should unload
	private Transform aaruTransform;
	
	private bool isLoaded = false;
	
	/// <summary>
	/// Shared by all instances: only one streamed load runs at a time, and Start resets it to 1.
	/// </summary>
	private static int loadSemaphore = 1;
	
	private string textureIndex;
	private bool startingTexture = false;
	private bool loadAllTextures;
	
	void Awake()
	{	
	}
	
	/// <summary>
	/// Waiting two frames gives the player and other instances time to initialise before the box
	/// and path are set up.
	/// </summary>
	IEnumerator Start()
	{
		yield return null;
		yield return null;
		initialWait = false;
		
		if( loadSemaphore != 1 )
			loadSemaphore = 1;
		
		initBoundingBox();
		
		//Check whether there is a renderer to render to
		if (rendererFG == null)
			hasFG = false;
		
		if (rendererBG == null)
			hasBG = false;
		
		//If the world is not set, use the selected world and level
		if (worldName == string.Empty)
		{
			WorldName();
			levelName = GameInfo.Instance.LevelSelected.ToString();
		}
		
		//Setup the path
		textureIndex = gameObject.name.Substring(14);
		pathNameFG = worldName + "_0" + levelName + "_WPFG-" + textureIndex;
		pathNameBG = worldName + "_0" + levelName + "_WPBG-" + textureIndex;
		path =  Application.streamingAssetsPath + "/Layers/" + worldName + "/Bundle_";
		//Open the assetbundle
		if (myBundle == null)
			myBundle = AssetBundle.CreateFromFile(path + worldName + levelName + gameObject.name + ".unity3d");
		
		//Find aaru's position
		aaruTransform = Aaru.Instance.transform;

		//If we start on this texture immediately, then load the texture with the main thread
		if(isInside(-10))
		{
			if (myBundle == null)
				myBundle = AssetBundle.CreateFromFile(path + worldName + levelName + gameObject.name + ".unity3d");

			transform.root.SendMessage("TextureCount");
			startingTexture = true;
			StartCoroutine("StartingTextureCheck");
		}
		
		//Load all the textures after 0.7 seconds
		StartCoroutine("LoadAllTextures");
	}
	
	
	/// <summary>
	/// Up to four 1.5 s checks. If the player leaves the box before the load finishes, the loading
	/// screen is released anyway so it cannot hang.
	/// </summary>
	IEnumerator StartingTextureCheck()
	{
		int checkCount = 0;
		while(checkCount < 4)
		{
			float timer = Time.realtimeSinceStartup;
			checkCount++;
			while(Time.realtimeSinceStartup - timer < 1.5f)
			{
				if(startingTexture == false)
				{
					checkCount = 4;
					break;
				}
				yield return null;
			}
			
			if(startingTexture == false)
				break;
			
			if(!isInside(-10))
			{
				startingTexture = false;
				transform.root.SendMessage("FinishedLoading");
				break;
			}
		}
	}
	
	IEnumerator LoadAllTextures()
	{
		//Load all the textures after 0.7 seconds
		yield return new WaitForSeconds(0.7f);
		
		//Every EMINEM has to have it's bundle loaded to unload it or else it's quite literally impossible to change gamestates
		if (myBundle == null)
			myBundle = AssetBundle.CreateFromFile(path + worldName + levelName + gameObject.name + ".unity3d");
		
		if(loadAllTextures)
		{
			// A 1000-unit box makes the texture load and stay loaded almost anywhere in the level.
			minDistance = new Vector4(1000, 1000, 1000, 1000);
			initBoundingBox();
		}
	}
	
	
	IEnumerator Tester()
	{
		yield return new WaitForSeconds(1);
		if(hasBG)
			rendererBG.gameObject.AddComponent<EMINEMTester>();
		if(hasFG)
			rendererFG.gameObject.AddComponent<EMINEMTester>();
	}
	
	void WorldName()
	{
		switch(GameInfo.Instance.WorldSelected)
		{
		case 0:
			worldName = "Tutorial";
			break;
		case 1:
			worldName = "Day";
			break;
		case 2:
			worldName = "Dusk";
			break;
		case 3:
			worldName = "Night";
			break;
		case 4:
			worldName = "Dawn";
			break;
		}
	}
	
	void Update () 
	{
		//Ensures that nothing happens until the initial wait is finished
		if(!initialWait)
		{
			//Every frame check if it is inside the set parameters
			if(!isLoaded)//If isLoaded is false but isInside is true, then load the textures
			{
				// A starting texture bypasses the semaphore so it never waits behind a streamed
				// load.
				if(loadSemaphore > 0 || startingTexture)
				{
					if (isInside(-10))
					{
						// The slot is released by LoadMonitor once both loads finish.
						loadSemaphore--; 
						
						isLoaded = true;
						
						//Every EMINEM has to have it's bundle loaded to unload it or else it's quite literally impossible to change gamestates
						if (myBundle == null)
							myBundle = AssetBundle.CreateFromFile(path + worldName + levelName + gameObject.name + ".unity3d");
						
						//Load the textures by setting bools to true and calling the loading coroutines
						if(hasFG)
						{
							fgLoading = true;
							StartCoroutine("LoadAssetFG");
						}
						if(hasBG)
						{
							bgLoading = true;
							StartCoroutine("LoadAssetBG");
						}
						StartCoroutine("LoadMonitor");
					}
				}
			}
			else if(!isInside(0))//If isLoaded is true but isInside is false, then unload the textures
			{
				//This has to occur because isInside is greater in size then what would be fully rendered on screen
				isLoaded = false;
				
				//If this EMINEM had a foreground, then unload it
				if(hasFG)
				{
					// The placeholder is assigned before the unload so the renderer never refers
					// to a released texture.
					rendererFG.material.mainTexture = transparantTexture;

					Resources.UnloadAsset(textureFGToLoad);
				}

				//If this EMINEM had a background, then unload it
				if(hasBG)
				{
					rendererBG.material.mainTexture = transparantTexture;
					
					Resources.UnloadAsset(textureBGToLoad);
				}
			}
		}
	}
	
	void initBoundingBox()
	{
		// Corners run LL, UL, UR, LR, and the edges follow that order. The inner set sits 10 units
		// inside the outer box.
		LL = new Vector3(base.transform.position.x - 			
			minDistance.x, 			//Left 
		                 base.transform.position.y - 
			minDistance.w, 0);			//Down
		UL = new Vector3(base.transform.position.x - 
			minDistance.x, 			//Left
		                 base.transform.position.y + 
			minDistance.y,
		                 0);			//Up
		UR = new Vector3(base.transform.position.x + 
			minDistance.z, 			//Right
		                 base.transform.position.y + 
			minDistance.y,
		                 0);			//Up
		LR = new Vector3(base.transform.position.x + 
			minDistance.z, 			//Right
		                 base.transform.position.y - 
			minDistance.w,
		                 0);			//Down
		
		//Now for an inner LL to UR square.
		LL2 = new Vector3(base.transform.position.x - 
			minDistance.x + 10, 			//Left 
		                  base.transform.position.y - 
			minDistance.w + 10, 0);			//Down
		UL2 = new Vector3(base.transform.position.x - 
			minDistance.x + 10, 			//Left
		                  base.transform.position.y + 
			minDistance.y - 10,
		                  0);			//Up
		UR2 = new Vector3(base.transform.position.x + 
			minDistance.z - 10, 			//Right
		                  base.transform.position.y + 
			minDistance.y - 10,
		                  0);			//Up
		LR2 = new Vector3(base.transform.position.x + 
			minDistance.z - 10, 			//Right
		                  base.transform.position.y - 
			minDistance.w + 10,
		                  0);			//Down
		
		left = UL - LL;
		upper = UR - UL;
		right = LR - UR;
		lower = LL - LR;
		
		// The farthest corner from the centre, used as a cheap early rejection in isInside.
		boxMaximumDistance = Mathf.Max(	Mathf.Max(Vector3.Distance(UL, base.transform.position),
				Vector3.Distance(LL, base.transform.position)),
				Mathf.Max(Vector3.Distance(UR, base.transform.position),
				Vector3.Distance(LR, base.transform.position)));
	}
	
	/// <summary>
	/// A negative offset enlarges the box: -10 pushes each corner 10 units outward. Each edge test
	/// requires the point to lie strictly on one side of the edge, with a positive z cross product.
	/// </summary>
	bool isInside(float offset)
	{
		if (Vector3.Distance(aaruTransform.position, base.transform.position) > boxMaximumDistance)
			return false;
		
		Vector3 point = new Vector3(0,0,0);
		Vector3 bound = new Vector3(0,0,0);

		bound = LL;//First expand the point, based on x or y offset isn't needed
		bound.x -= offset;
		bound.y -= offset;
		point = aaruTransform.position - bound;
		if(Vector3.Cross(point, left).z <= 0)
			return false;
		
		bound = UL;//First expand the point, based on x or y offset isn't needed
		bound.x -= offset;
		bound.y += offset;
		point = aaruTransform.position - bound;
		if(Vector3.Cross(point, upper).z <= 0)
			return false;
		
		bound = UR;//First expand the point, based on x or y offset isn't needed
		bound.x += offset;
		bound.y += offset;
		point = aaruTransform.position - bound;
		if(Vector3.Cross(point, right).z <= 0)
			return false;
		
		bound = LR;//First expand the point, based on x or y offset isn't needed
		bound.x += offset;
		bound.y -= offset;
		point = aaruTransform.position - bound;
		if(Vector3.Cross(point, lower).z <= 0)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Because fgLoading and bgLoading are static, this can wait on another instance's load as
	/// well.
	/// </summary>
	IEnumerator LoadMonitor()
	{
		while(fgLoading || bgLoading)
		{
			yield return null;
		}
		loadSemaphore++;
	}
	
	void OnDisable ()
	{
		StopAllCoroutines();
		if (isLoaded)
		{
			if (hasFG)
				Resources.UnloadAsset(textureFGToLoad);
			if (hasBG)
				Resources.UnloadAsset(textureBGToLoad);
		}
	}

	void OnDestroy()
	{
		// Passing false keeps textures already loaded from the bundle alive.
		if (myBundle != null)
			myBundle.Unload(false);
	}
	
	
	IEnumerator LoadAssetFG()
	{
		if(startingTexture)//If the texture is being loaded by the start function then load it with the main thread
		{
			textureFGToLoad = myBundle.Load(pathNameFG, typeof(Texture2D)) as Texture2D;
			//wait a frame so the next queued thread can finish if complete
			yield return null;//or you can yield return request
			rendererFG.material.SetTexture("_MainTex", textureFGToLoad);
			fgLoading = false;
			// Only the last of the FG and BG loads to finish reports FinishedLoading, so it is
			// sent once.
			if ((!hasBG || !bgLoading) && startingTexture)
			{
				startingTexture = false;
				transform.root.SendMessage("FinishedLoading");
			}
		}
		else//If this is a normal texture load, then load it with threaded loading
		{
			myRequestFG = myBundle.LoadAsync(pathNameFG, typeof(Texture2D));
			yield return myRequestFG;
			
			textureFGToLoad = myRequestFG.asset as Texture2D;

			rendererFG.material.SetTexture("_MainTex", myRequestFG.asset as Texture2D);
			fgLoading = false;
			// myRequestBG is read here and is null if BG has never been requested on this path.
			if ((!hasBG || myRequestBG.isDone) && startingTexture)
			{
				startingTexture = false;
				transform.root.SendMessage("FinishedLoading");
			}
		}
	}
	
	IEnumerator LoadAssetBG()
	{
		if(startingTexture)//If the texture is being loaded by the start function then load it with the main thread
		{
			textureBGToLoad = myBundle.Load(pathNameBG, typeof(Texture2D)) as Texture2D;
			//wait a frame so the next queued thread can finish if complete
			yield return null;//or you can yield return request
			rendererBG.material.SetTexture("_MainTex", textureBGToLoad);
			bgLoading = false;
			if ((!hasFG || !fgLoading) && startingTexture)
			{
				startingTexture = false;
				transform.root.SendMessage("FinishedLoading");
			}
		}
		else//If this is a normal texture load, then load it with threaded loading
		{
			myRequestBG = myBundle.LoadAsync(pathNameBG, typeof(Texture2D));
			yield return myRequestBG;
			
			textureBGToLoad = myRequestBG.asset as Texture2D;
			
			rendererBG.material.SetTexture("_MainTex", myRequestBG.asset as Texture2D);
			bgLoading = false;
			if ((!hasFG || myRequestFG.isDone) && startingTexture)
			{
				startingTexture = false;
				transform.root.SendMessage("FinishedLoading");
			}
		}
	}
}
