// Stand-in for Android's Java class android.content.pm.PackageInfo: the version the build gives.
namespace android.content.pm
{
	internal sealed class PackageInfo
	{
		internal readonly string versionName = UnityEngine.Engine.Version;
	}
}
