// Stand-in for the China Mobile game billing plug-in (CmBillingAndroid): billing SDK; never reports a payment.
public class CmBillingAndroid
{
    private static readonly CmBillingAndroid instance = new CmBillingAndroid();

    public static CmBillingAndroid Instance { get { return instance; } }

    // What IsMusicEnabled answers; settable by tests.
    public bool MusicEnabled = true;

    // How many times the exit dialog was requested (no dialog is shown, nothing quits).
    public int ExitRequests { get; private set; }

    public bool IsMusicEnabled() { return MusicEnabled; }

    public void ExitWithUI() { ExitRequests++; }
}
