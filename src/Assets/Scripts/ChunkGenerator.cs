/*
 * Generates chunk, and stuffs
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Fills one chunk with rock: Start scatters pillars below the chunk, and generate lines platforms
/// along its negative-x and positive-x edges. Every instance is placed relative to this transform
/// and parented to it.
/// </summary>
public class ChunkGenerator : MonoBehaviour {

	public GameObject rockPillar;
	public GameObject rockPlatform;

	private LevelGenerator generationSource;

	/// <summary>
	/// This is the chance per pillar of using giantPillarSize instead of the random scale. After
	/// each hit it is cut tenfold for this chunk, so the chance goes 0.05, then 0.005, then 0.0005.
	/// </summary>
	public float giantPillarChance = 0.05f;
	public float giantPillarSize = 4;

	public enum Direction{NORTH,EAST,SOUTH,WEST}

	public enum Height{NONE,LOW,HIGH}
	/// <summary>
	/// These are the height bands for the negative-x and positive-x rows of platforms, rolled anew
	/// on each generate call.
	/// </summary>
	private Height negPlatform;
	private Height posPlatform;

	// Use this for initialization
	void Start () {
		
		// The integer Random.Range excludes its maximum, so this gives 8 to 15 pillars.
		int pillars = Random.Range(8,16);

		float chance = giantPillarChance;
		
		for(int i=0;i<pillars;++i){
			int cellSize;
			// Falls back to 32 when setSource was never given a LevelGenerator.
			if(generationSource == null){
				cellSize = 32;
			}else{
				cellSize = generationSource.getCellSize();
			}

			// With a cell size of 32, x lies in [-8, 8], z lies in [-16, 16], and y lies in
			// [-18.5, -14.5], below the platforms.
			float xpos = Random.Range(-1f,1f) * 0.25f * cellSize;
			float ypos = Random.Range(-16f,-12f)-2.5f;
			float zpos = Random.Range(-1f,1f) * 0.5f * cellSize;

			// The squared roll lies in [0.36, 1], and the factor shrinks as the count grows: 8
			// pillars give 3.5 and 15 give 2.625. For example, 0.8 squared is 0.64, and 0.64 times
			// 3.5 is 2.24.
			float scale = Mathf.Pow(Random.Range(0.6f,1f),2) 
												* (4.5f-pillars/8.0f);

			if(Random.Range(0f,1f) > 1 - chance){
				scale = giantPillarSize;
				chance *= 0.1f;
			}

			float yrot = Random.Range(-180f,180f);
			float zrot = Random.Range(-15f,15f);



			GameObject pillar = (GameObject) Instantiate(rockPillar,
			                               new Vector3(xpos,ypos,zpos)+transform.position,
			                               Quaternion.identity );
			pillar.transform.parent = transform;
			pillar.transform.Rotate(new Vector3(0,yrot,zrot));
			pillar.transform.localScale = Vector3.one * scale;
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void setSource(LevelGenerator levelGen){
		generationSource = levelGen;
	}

	/// <summary>
	/// Random.Range(0,3) yields 0, 1 or 2, so each band is equally likely.
	/// </summary>
	private Height randomHeight(){
		switch(Random.Range(0,3)){
		case 0: return Height.NONE;
		case 1: return Height.LOW;
		case 2: return Height.HIGH;
		default: return Height.NONE;
		}  
	}	
	
	public void generate(ArrayList adjChunks){
		
		negPlatform = randomHeight();
		posPlatform = randomHeight();
		
		int cellSize;
		if(generationSource == null){
			cellSize = 32;
		}else{
			cellSize = generationSource.getCellSize();
		}
		
		// Gives 4 to 7 platforms, or 1 to 2 when this side is NONE.
		int platforms = Random.Range(4,8);
		if(negPlatform == Height.NONE){
			platforms = Random.Range(1,3);
		}

		for(int i=0;i<platforms;++i){
			// Scale lies in [0.72, 2].
			float scale = Mathf.Pow(Random.Range(0.6f,1f),2) * 2;
			// Keeps the row near the negative-x edge. With a cell size of 32 and a scale of 2, x
			// runs from (0-0.75)*16 = -12 to (0.25-0.75)*16 = -8.
			float xpos = (Random.Range(0f,0.125f)*scale - 0.75f) 
										* 0.5f * cellSize;
			// The final y is [-5, 5] for NONE, [-5, 1] for LOW and [-1, 5] for HIGH.
			float ypos = Random.Range(-1f, 5f);
			switch(negPlatform){
			case Height.NONE:
				ypos += Random.Range(-4f, 0f);
				break;
			case Height.LOW:
				ypos += -4f;
				break;
			case Height.HIGH:
				ypos = ypos;
				break;
			default:
				break;
			}
			// Each platform gets its own slot along z with jitter u in [0, 1]. For example, with 4
			// platforms, i=1 and u=0.5, z is (1.5/4 - 0.5)*32 = -4.
			float zpos = ((i+0.5f*(1+Random.Range(-1f, 1f))) / platforms - 0.5f) 
								* 1.0f * cellSize;

			float yrot = Random.Range(-180f,180f);
			float zrot = Random.Range(-5f, 5f);


			GameObject plat = (GameObject) Instantiate(rockPlatform,
			                                           new Vector3(xpos, ypos, zpos)+transform.position,
			                                           Quaternion.identity);
			plat.transform.parent = transform;
			plat.transform.localScale = Vector3.one * scale;
			plat.transform.Rotate(0, yrot, zrot);
		}
		
		
		platforms = Random.Range(4,8);
		if(posPlatform == Height.NONE){
			platforms = Random.Range(1,3);
		}
		for(int i=0;i<platforms;++i){
			float scale = Mathf.Pow(Random.Range(0.6f,1f),2) * 2;
			// Mirrors the negative row: x runs from +8 to +12 for a cell size of 32 and a scale of
			// 2.
			float xpos = (Random.Range(-0.125f,0f)*scale + 0.75f) 
										* 0.5f * cellSize;
			// This side starts from a narrower base of [-3, 3].
			float ypos = Random.Range(-3f, 3f);
			switch(posPlatform){
			case Height.NONE:
				ypos += Random.Range(-4f, 0f);
				break;
			case Height.LOW:
				ypos += -4f;
				break;
			case Height.HIGH:
				ypos = ypos;
				break;
			default:
				break;
			}
			float zpos = ((i+0.5f*(1+Random.Range(-1f, 1f))) / platforms - 0.5f) 
									* 1.0f * cellSize;

			float yrot = Random.Range(-180f, 180f);
			float zrot = Random.Range(-5f, 5f);

			GameObject plat = (GameObject) Instantiate(rockPlatform,
			                                           new Vector3(xpos, ypos, zpos)+transform.position,
			                                           Quaternion.identity);
			plat.transform.parent = transform;
			plat.transform.localScale = Vector3.one * scale;
			plat.transform.Rotate(0, yrot, zrot);
		}

	}
}
