// Stand-in for the ads SDK's listener interface: the SDK tells its listeners that an ad closed.
// Leaves out nothing the scripts use.
public interface IBXListener
{
    void onAdLoadClosed();
    void onAdWinClosed();
    void onAdLoseClosed();
    void onAdExitClosed();
    void onAdRewardedClosed();
}
