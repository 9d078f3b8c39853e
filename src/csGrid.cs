/*
 * Holds the twelve unit slots of the play field and their world positions, exposed through a
 * scene-wide singleton.
 */
using UnityEngine;

public class csGrid : MonoBehaviour {
	
	private const int gridWidth = 2;
	private const int gridHeight = 6;
	
	[SerializeField]
	private csUnit[] gridUnits;
	
	
	[SerializeField]
	private Vector3[] gridVecs;
	public csUnit[] GridUnits{
		get{
			return gridUnits;
		}
	}
	public Vector3[] GridVecs{
		get{
			return gridVecs;
		}
	}
	
	private static csGrid inst;
	public static csGrid Inst{
		get{
			if(inst == null){
				inst = FindObjectOfType<csGrid>();
			}
			return inst;
		}
	}
	
	void Awake(){
		gridUnits = new csUnit[12];
		gridVecs = new Vector3[gridUnits.Length];
		
		float x = 3f;
		float y = 8f;
		
		// Each column holds two slots before y passes 10 and wraps. For example, slot 0 is at (3,
		// 8), slot 1 is at (3, 9.25), and then y becomes 10.5, so slot 2 is at (4, 8). The twelve
		// slots cover x 3 to 8.
		for(int i=0;i<gridVecs.Length;i++){
			gridVecs[i] = new Vector3(x, y, -0.1f);
			y+=1.25f;
			
			if(y > 10f){
				y = 8f;
				x++;
			}
		}
	}
	
	/// <summary>
	/// Matches the length of the gridUnits array allocated in Awake.
	/// </summary>
	public int GetTotalGrid(){
		return 12;
	}
}
