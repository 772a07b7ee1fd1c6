/*
 * Generates infinite world
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Streams chunks in as the player moves. Each frame it maps the player to a grid cell, spawns a
/// chunk there if needed, and fills the cells along z within predictionRange.
/// </summary>
public class LevelGenerator : MonoBehaviour {
	private GameObject    target;
	private Vector2       prevCoord;
	private Vector2       coord;

	/// <summary>
	/// Maps a Vector2 cell to its chunk GameObject; an entry here means the cell is already built.
	/// </summary>
	private Hashtable     positions;
	public GameObject     levelChunk;
	public int            cellSize = 32;
	public int            predictionRange = 1;

	// Use this for initialization
	void Start () {
		// Update dereferences target every frame, so the scene needs an object tagged Player.
		target    = GameObject.FindWithTag ("Player");
		prevCoord = coord;
		coord     = Vector2.zero;

		positions = new Hashtable ();

		Screen.showCursor = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKey("escape")){
			Application.LoadLevel("Menu");
		}

		// Adding half a cell centres each cell on a multiple of cellSize. With a cellSize of 32,
		// x=15 gives floor(31/32)=0 and x=17 gives floor(49/32)=1.
		coord.x = Mathf.FloorToInt ((target.transform.position.x + 0.5f*cellSize) / cellSize);
		coord.y = Mathf.FloorToInt ((target.transform.position.z + 0.5f*cellSize) / cellSize);

		
		if(!positions.Contains(coord)){
			generateChunk(coord, transform);
		}

		generateAroundCoord(coord, transform);

		prevCoord = coord;
	}

	public void generateChunk(Vector2 sourceCoord, Transform parent) {
		GameObject clone = (GameObject) Instantiate (levelChunk,
											         new Vector3(
															sourceCoord.x*cellSize, 
								                       		  	0f, 
								                       		  	sourceCoord.y*cellSize), 
										                  	Quaternion.identity);
		// This must precede generate so the chunk uses this cellSize.
		clone.GetComponent<ChunkGenerator>().setSource(this);
		ArrayList adjChunks = new ArrayList();

		// Gathers any chunks that already exist in the four cells beside coord, the player's
		// current cell.
		Vector2 adjCoord = coord + new Vector2(0, 1);
		if(positions.Contains(adjCoord)){
			adjChunks.Add(positions[adjCoord]);
		}
		adjCoord = coord + new Vector2(0, -1);
		if(positions.Contains(adjCoord)){
			adjChunks.Add(positions[adjCoord]);
		}
		adjCoord = coord + new Vector2(1, 0);
		if(positions.Contains(adjCoord)){
			adjChunks.Add(positions[adjCoord]);
		}
		adjCoord = coord + new Vector2(-1, 0);
		if(positions.Contains(adjCoord)){
			adjChunks.Add(positions[adjCoord]);
		}

		clone.GetComponent<ChunkGenerator>().generate(adjChunks);
		clone.transform.parent = parent;
		// Hashtable.Add throws on a duplicate key, which is why every caller checks Contains
		// first.
		positions.Add(sourceCoord, clone);
	}

	public void generateAroundCoord(Vector2 sourceCoord, Transform parent) {
		Vector2 comp = Vector2.zero;
		// Only the z-axis column is filled. With predictionRange 1, the cells are (x, y-1), (x, y)
		// and (x, y+1).
		for(int i = -predictionRange; i <= predictionRange; i++){
			comp.x = sourceCoord.x;
			comp.y = sourceCoord.y + i;
			if(!positions.Contains(comp)){
				generateChunk(comp, parent);
			}
		}
	}

	public int getCellSize(){
		return cellSize;
	}
}
