// Stand-in for the post-processing package's profile and effect models (UnityEngine.PostProcessing):
// the effects' switches and settings held as set; no image is processed.
using System;

namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// Five effect models each hold an enabled switch, which starts off, and a settings struct that
    /// starts at the package's defaults and is read and replaced whole through the settings
    /// property. The package's profile carries further effects, and its MotionBlurModel and
    /// colour-grading settings have many more fields than the ones held here.
    /// </summary>
    public class PostProcessingProfile : ScriptableObject
    {
        public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
        public ColorGradingModel colorGrading = new ColorGradingModel();
        public DepthOfFieldModel depthOfField = new DepthOfFieldModel();
        public MotionBlurModel motionBlur = new MotionBlurModel();
        public VignetteModel vignette = new VignetteModel();
    }

    [Serializable]
    public abstract class PostProcessingModel
    {
        private bool m_Enabled;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    [Serializable]
    public class ChromaticAberrationModel : PostProcessingModel
    {
        [Serializable]
        public struct Settings
        {
            public float intensity;
        }

        private Settings m_Settings = new Settings { intensity = 0.1f };

        public Settings settings
        {
            get { return m_Settings; }
            set { m_Settings = value; }
        }
    }

    [Serializable]
    public class ColorGradingModel : PostProcessingModel
    {
        [Serializable]
        public struct BasicSettings
        {
            public float postExposure;
            public float saturation;
        }

        [Serializable]
        public struct Settings
        {
            public BasicSettings basic;
        }

        private Settings m_Settings = new Settings { basic = new BasicSettings { postExposure = 0f, saturation = 1f } };

        public Settings settings
        {
            get { return m_Settings; }
            set { m_Settings = value; }
        }
    }

    [Serializable]
    public class DepthOfFieldModel : PostProcessingModel
    {
        [Serializable]
        public struct Settings
        {
            public float focusDistance;
        }

        private Settings m_Settings = new Settings { focusDistance = 10f };

        public Settings settings
        {
            get { return m_Settings; }
            set { m_Settings = value; }
        }
    }

    [Serializable]
    public class MotionBlurModel : PostProcessingModel
    {
    }

    [Serializable]
    public class VignetteModel : PostProcessingModel
    {
        [Serializable]
        public struct Settings
        {
            public Color color;
        }

        private Settings m_Settings = new Settings { color = Color.black };

        public Settings settings
        {
            get { return m_Settings; }
            set { m_Settings = value; }
        }
    }
}
