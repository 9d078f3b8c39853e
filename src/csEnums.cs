// Named values the lobby and battle scripts share.

/// <summary>
/// A deploy slot's content: None is an empty slot; EssentialBoundary is the number of slots.
/// </summary>
public enum Placement
{
	None = 0,
	EssentialBoundary = 6,
}

public enum Location
{
	None = 0,
	Num = 6,
}

public enum StarEvent
{
	Non = 0,
	OneStar,
	TwoStar,
	ThreeStar,
	FourStar,
	FiveStar,
}

/// <summary>
/// Highlight colour of the deploy slots 0..3.
/// </summary>
public enum DeploymentIconColor
{
	RED = 0,
	YELLOW,
	BLUE,
	GREEN,
}

/// <summary>
/// The lobby pool's prefab indexes (1 is the roster row).
/// </summary>
public enum csGameObjectPool
{
	DeployTemplates = 0,
}

public enum csDeployTemplateHightlightBoxOnPressEvent
{
	DeployTemplate = 0,
}

public enum csCharaSaveData
{
	EmptyData = 0,
}

public enum csBattleStage
{
	TileGroup0 = 0,
	TileGroup1,
	TileGroup2,
	TileGroup3,
	TileGroup4,
	TileGroup5,
}

public enum csKeyCount
{
	OneKey = 1,
	TwoKey,
	ThreeKey,
	FourKey,
}

public enum csSpecialStage
{
	None = 0,
}
