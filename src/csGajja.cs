/*
 * On Start, subscribes to the package-info event and requests the info. The handler unsubscribes,
 * stores versionCode in currentCode, and sets isGajja when packageName differs from
 * csInfo.Inst.PKGName. Both fields are static, so other code can read them once the handler has
 * run.
 */
using UnityEngine;

public class csGajja : MonoBehaviour
{
	public static int currentCode;
	public static bool isGajja;
	
	void Start()
	{
		AndroidAppInfoLoader.ActionPacakgeInfoLoaded += OnPackageInfoLoaded;
		AndroidAppInfoLoader.Instance.LoadPackageInfo();
	}
	
	void OnPackageInfoLoaded(PackageAppInfo PacakgeInfo)
	{
		AndroidAppInfoLoader.ActionPacakgeInfoLoaded -= OnPackageInfoLoaded;
		
		currentCode = int.Parse(AndroidAppInfoLoader.Instance.PacakgeInfo.versionCode);
		
		string s = AndroidAppInfoLoader.Instance.PacakgeInfo.packageName;
		
		if (s != csInfo.Inst.PKGName)
		{
			isGajja = true;
		}
	}
}
