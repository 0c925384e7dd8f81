// Stand-in for the post-processing package's camera component (UnityEngine.PostProcessing): holds
// the profile the camera uses.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }
}
