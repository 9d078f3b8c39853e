// Stand-in for the Android native plug-in's package-info loader: reports this stand-in host's own package.
using System;

public class PackageAppInfo {
	public string packageName;
	public string versionCode;
}

public class AndroidAppInfoLoader : SA_Singleton<AndroidAppInfoLoader> {
	public const string HostPackage = "com.standin.host";

	public static event Action<PackageAppInfo> ActionPacakgeInfoLoaded;

	public PackageAppInfo PacakgeInfo;

	static AndroidAppInfoLoader(){
		UnityEngine.Engine.OnReset += () => ActionPacakgeInfoLoaded = null;
	}

	public void LoadPackageInfo(){
		PacakgeInfo = new PackageAppInfo { packageName = HostPackage, versionCode = "1" };
		if(ActionPacakgeInfoLoaded != null)
			ActionPacakgeInfoLoaded(PacakgeInfo);
	}
}
