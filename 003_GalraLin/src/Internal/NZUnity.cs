/*
 * Holds a lazily created singleton that owns one NZLifecycleListener, created on the first read of
 * controller. The setter stores a listener only when none exists, and CreateValrinorGameObject
 * returns true only on the call that creates it.
 */
namespace GalraLin.Internal
{
    public class NZUnity
    {
        private static string _sdkVersion = "1.0.0";
        public static string sdkVersion
        {
            get { return _sdkVersion; }
        }

        private static NZUnity _instance;

        private NZLifecycleListener _controller;

        public NZUnity()
        {
        }

        public static NZUnity instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NZUnity();
                }

                return _instance;
            }
        }

        public NZLifecycleListener controller
        {
            get
            {
                // Ensures a listener exists, so this getter never returns null.
                CreateValrinorGameObject();

                return _controller;
            }
            set
            {
                if (_controller != null)
                {
                    // Once a listener is held, assignments are ignored.
                    return;
                }

                _controller = value;
            }
        }

        public bool CreateValrinorGameObject()
        {
            if (_controller != null)
            {
                return false;
            }

            _controller = new NZLifecycleListener();
            return true;
        }
    }
}
