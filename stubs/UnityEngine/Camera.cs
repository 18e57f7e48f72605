// Stand-in for Unity's Camera. Camera.main is the first enabled camera on an active object tagged
// "MainCamera". Every camera maps orthographically: the view spans 2 * orthographicSize * aspect along
// the camera's right axis and 2 * orthographicSize along its up axis, centred on the camera; a viewport
// point's z is the distance along the forward axis, and a screen point's ray starts on the camera's plane
// and points forward.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private bool _HasAspect;
        private float _Aspect;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>Half the view's height in world units.</summary>
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The screen's width over height until set.</summary>
        public float aspect
        {
            get
            {
                if (_HasAspect)
                {
                    return _Aspect;
                }
                return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
            }
            set
            {
                _Aspect = value;
                _HasAspect = true;
            }
        }

        /// <summary>position is in pixels from the bottom left of the screen; z is ignored.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float horizontal = Screen.width > 0 ? position.x / Screen.width : 0.5f;
            float vertical = Screen.height > 0 ? position.y / Screen.height : 0.5f;
            return new Ray(ViewportToWorldPoint(new Vector3(horizontal, vertical, 0f)), transform.forward);
        }

        /// <summary>x and y from 0 to 1 across the view, z the distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 offset = position - t.position;
            return new Vector3(
                Vector3.Dot(offset, t.right) / (2f * orthographicSize * aspect) + 0.5f,
                Vector3.Dot(offset, t.up) / (2f * orthographicSize) + 0.5f,
                Vector3.Dot(offset, t.forward));
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            return t.position
                + t.right * ((position.x - 0.5f) * 2f * orthographicSize * aspect)
                + t.up * ((position.y - 0.5f) * 2f * orthographicSize)
                + t.forward * position.z;
        }
    }
}
