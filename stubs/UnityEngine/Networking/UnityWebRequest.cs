// Stand-in for the Unity engine: UnityWebRequest (its HTTP comes with the assets area).
namespace UnityEngine.Networking
{
    public partial class UnityWebRequest
    {
        public string url { get; set; }
    }
}
