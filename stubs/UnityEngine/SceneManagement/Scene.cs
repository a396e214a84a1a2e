// Stand-in for the Unity engine: Scene, the handle of a loaded scene (its name and build path).
namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        internal int handle;
        public string name { get; internal set; }
        public string path { get; internal set; }
        public bool isLoaded { get { return handle != 0; } }
        public bool IsValid() { return handle != 0; }
        public override string ToString() { return name; }
    }
}
