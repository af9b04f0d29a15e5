// Stand-in for Unity's post-processing stack v1 (UnityEngine.PostProcessing): a profile keeps a
// vignette model whose settings are copied in and out. VignetteModel also has the members the
// game added to it: setSettings, Intensity, setIntensity.
namespace UnityEngine.PostProcessing
{
    public class VignetteModel
    {
        public struct Settings
        {
            public Vector2 center;
            public float intensity;
        }

        Settings current;
        public bool enabled;
        public Settings settings { get { return current; } }
        public void setSettings(Settings s) { current = s; }
        public float Intensity { get { return current.intensity; } }
        public void setIntensity(float intensity) { current.intensity = intensity; }
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public VignetteModel vignette = new VignetteModel();
    }

    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }
}
