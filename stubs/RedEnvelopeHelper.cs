// Stand-in for the reward SDK's remote settings (RedEnvelopeHelper): values are set in it as the
// remote console would set them; nothing is fetched.
using System.Collections.Generic;

public class RedEnvelopeHelper
{
    private readonly Dictionary<string, int> config_ = new Dictionary<string, int>();

    // Sets a remote value, as the remote console would.
    public void SetConfig(string key, int value)
    {
        config_[key] = value;
    }

    public int brabevoConfigGetInt(string key, int fallback)
    {
        int value;
        return config_.TryGetValue(key, out value) ? value : fallback;
    }

    // Interstitials are on unless the remote value "interstitial" is set to 0.
    public bool enableInterstitial()
    {
        return brabevoConfigGetInt("interstitial", 1) != 0;
    }
}
