// Stand-in for the Unity engine: inspector attributes and engine enums.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	/// <summary>
	/// Only some of Unity's languages, in another order, so their numbers differ from Unity's
	/// (English is 0 here).
	/// </summary>
	public enum SystemLanguage { English, Korean, Japanese, Chinese, French, German, Spanish, Unknown }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
}
