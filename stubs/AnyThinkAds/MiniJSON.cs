// Stand-in for the ad SDK's bundled MiniJSON: hands on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace AnyThinkAds.ThirdParty.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
