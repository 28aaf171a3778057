// Stand-in for Android's Java class android.content.pm.PackageManager: the installed package's info.
namespace android.content.pm
{
	internal sealed class PackageManager
	{
		internal PackageInfo getPackageInfo(string packageName, int flags)
		{
			return new PackageInfo();
		}
	}
}
