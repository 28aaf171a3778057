// Stand-in for the referral store's activity, com.mobilenetwork.referralstore.DMNReferralStoreActivity
// (an outside SDK's Java class, shipped in the package): only named, as the activity an Intent starts.
namespace com.mobilenetwork.referralstore
{
	internal sealed class DMNReferralStoreActivity
	{
	}
}
