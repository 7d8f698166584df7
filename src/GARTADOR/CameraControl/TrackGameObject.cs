/*
 * Makes the attached orthographic camera follow the TrackWhat transform in x and y while keeping
 * its own depth. Awake snaps the camera onto the target plus Offet. Each Update then eases x and y
 * toward the target separately with SmoothDamp. It also widens the orthographic size while the
 * camera is moving upward.
 */
namespace GARTADOR.CameraControl
{
    using UnityEngine;

    [RequireComponent(typeof(Camera))]
    public class TrackGameObject : MonoBehaviour
    {
        [SerializeField]
        protected float DampingX = 0.3f;

        [SerializeField]
        protected float DampingY = 0.3f;

        [SerializeField]
        protected float ZoomOutFactor = 0.1f;

        [SerializeField]
        protected Transform TrackWhat;

        [SerializeField]
        protected Vector3 Offet = new Vector3(0, 2.5f, 0);

        public Transform Weather;
        public Vector3 WeatherOffset = new Vector3(0, 10f, 0);

        private Camera _camera;
        /// <summary>
        /// SmoothDamp keeps its velocity state in these fields between frames, so they must persist
        /// and must not be reset per call.
        /// </summary>
        private float _velocityX, _velocityY, _zoom;

        protected virtual void Awake()
        {
            _camera = GetComponent<Camera>();
            // Offet.z is added to the camera's current z only here; Update never changes z again.
            _camera.transform.position = new Vector3(TrackWhat.position.x, TrackWhat.position.y, _camera.transform.position.z) + Offet;
        }

        protected virtual void Update()
        {
            float y = Mathf.SmoothDamp(_camera.transform.position.y, TrackWhat.position.y + Offet.y, ref _velocityY, DampingY);
            float x = Mathf.SmoothDamp(_camera.transform.position.x, TrackWhat.position.x + Offet.x, ref _velocityX, DampingX);

            _camera.transform.position = new Vector3(x, y, _camera.transform.position.z);
            // The zoom target never drops below 5. For example, ZoomOutFactor 0.1 and an upward
            // _velocityY of 20 give a target of 7, while falling gives 5. The 5-second smooth time
            // makes the size change slowly.
            float newZoom = Mathf.SmoothDamp(_camera.orthographicSize, Mathf.Max(5.0f, 5.0f + ZoomOutFactor * _velocityY), ref _zoom, 5.0f);
            _camera.orthographicSize = newZoom;
            
        }
    }

}
