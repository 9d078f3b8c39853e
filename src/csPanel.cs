using UnityEngine;

/// <summary>
/// One panel of the tap queue: it shows a block on the left or the right, and the party members
/// alive when it came up strike when it is answered.
/// </summary>
public class csPanel : MonoBehaviour
{
	public enum BLOCKLOC
	{
		LEFT,
		RIGHT,
	}

	[HideInInspector]
	public BLOCKLOC blockLoc;

	public BetterList<csUnit> playerScs = new BetterList<csUnit>();

	[HideInInspector]
	public Transform panelTf;

	// 0 the left block, 1 the right block
	[SerializeField]
	GameObject[] blocks;

	void Awake()
	{
		panelTf = transform;
	}

	void OnEnable()
	{
		blockLoc = (Random.Range(0, 2) == 0) ? BLOCKLOC.LEFT : BLOCKLOC.RIGHT;

		blocks[0].SetActive(blockLoc == BLOCKLOC.LEFT);
		blocks[1].SetActive(blockLoc == BLOCKLOC.RIGHT);

		playerScs.Clear();
		for (int i = 0; i < 6; i++)
		{
			if (csGrid.Inst.GridUnits[i])
				playerScs.Add(csGrid.Inst.GridUnits[i]);
		}
	}
}
