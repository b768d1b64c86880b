using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Norlebex.General.Presentation
{
    /// <summary>
    /// Provides extended functionality to control the WPF's frame rate for doing animations
    /// </summary>
    public static class FrameRateHelper
    {
        #region Cached Static Query Results

        /// <summary>
        /// This value is fixed once in the static constructor from the render tier and never
        /// changes afterwards.
        /// </summary>
        private static readonly int _autoFrameRate;
        /// <summary>
        /// This field stays 0 until SetFrameRate is called. It does not report the auto-detected
        /// rate.
        /// </summary>
        private static int _currentFrameRate;

        #endregion

        #region Class Constants

        public const int DefaultFrameRate = 30;

        public const int MaxFrameRate = 60;

        /// <summary>
        /// Medium frame rate for devices with low GPU capabilities
        /// </summary>
        /// <remarks>
        /// It is common practice in movie industry to use 24 FPS in normal movies. For animations
        /// this frame rate seem at least to be fluid
        /// </remarks>
        public const int MediumFrameRate = 24;

        /// <summary>
        /// Low frame rate for devices with minimal GPU capabilities
        /// </summary>
        /// <remarks>
        /// Cinematic frame rate for slow motions in movies. Because animations are not fluid at all, so this
        /// should only be used on devices that can't handle 24 FPS
        /// </remarks>
        public const int LowFrameRate = 15;

        /// <summary>
        /// Minimal frame rate used for devices with minimal GPU capabilities and animations lasting very short
        /// </summary>
        /// <remarks>
        /// Used for animations that only last for about an eye blink, hence the choice of such a low frame rate
        /// </remarks>
        public const int MinimalFrameRate = 3;

        #endregion

        #region Constructors

        static FrameRateHelper()
        {
            // RenderCapability.Tier keeps the tier level in its high word, so shifting right by 16
            // gives 0, 1 or 2. For example, 0x00020000 becomes 2.
            int renderCapabilityTier = RenderCapability.Tier >> 16;
            switch (renderCapabilityTier)
            {
                // For more information about the render capabilities, see 
                // http://msdn.microsoft.com/en-us/library/aa970909(v=vs.110).aspx
                case 0:
                    // no hardware acceleration
                    _autoFrameRate = LowFrameRate;
                    break;
                case 1:
                    // partial hardware acceleration
                    _autoFrameRate = MediumFrameRate;
                    break;
                case 2:
                    // full hardware acceleration
                    _autoFrameRate = DefaultFrameRate;
                    break;
                default:
                    // unknown detected state, fallback to the low frame rate
                    _autoFrameRate = LowFrameRate;
                    break;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the frame rate of the WPF animation rendering to the desired frame rate.
        /// </summary>
        /// <param name="desiredFrameRate">The desired frame rate.</param>
        public static void SetFrameRate(int desiredFrameRate)
        {
            // OverrideMetadata may be applied only once per type, so a second call here throws
            // before this field is updated.
            Timeline.DesiredFrameRateProperty.OverrideMetadata(
                typeof(Timeline),
                new FrameworkPropertyMetadata()
                {
                    DefaultValue = desiredFrameRate
                });

            _currentFrameRate = desiredFrameRate;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the auto detected frame rate for the WPF animation rendering.
        /// </summary>
        public static int AutoFrameRate
        {
            get
            {
                return _autoFrameRate;
            }
        }

        /// <summary>
        /// Gets the last value of the <see cref="FrameRateHelper.SetFrameRate" />.
        /// </summary>
        public static int CurrentFrameRate
        {
            get
            {
                return _currentFrameRate;
            }
        }

        /// <summary>
        /// This property is read fresh on every call, so it can differ from the tier that fixed
        /// AutoFrameRate at startup.
        /// </summary>
        public static int CurrentRenderCapabilityTier
        {
            get
            {
                return RenderCapability.Tier >> 16;
            }
        }
        #endregion
    }
}
