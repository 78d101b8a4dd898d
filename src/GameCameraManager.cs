/*
 * Eases a camera rig toward target poses, with the root's yaw and the camera's local z each
 * closing 30% of the remaining gap every frame until both are within 0.1. Setters store a target
 * and turn the easing on. Presets pair a yaw with a distance. The static instance is whichever
 * object woke last.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameCameraManager : MonoBehaviour
{

		#region variables
		/// <summary>
		/// These are the yaw targets for the player and enemy presets. Both presets also send the
		/// camera to the same local z of 600.
		/// </summary>
		private const float ROTATE_AT_PLAYER = 255f;
		private const float ROTATE_AT_ENEMY = 105f;
		private const float CAMERA_APPROACH_CHARACTER = 600f;

		public static GameCameraManager instance;
		public Camera mainGameCamera;

        private Vector3 _targetRotate_root = new Vector3(0f, 0f, 0f);
        private Vector3 _targetRotate_camera = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Only z is ever set; it is the camera's local z target.
        /// </summary>
        private Vector3 _targetPosition_camera = new Vector3(0f, 0f, 0f);

        /// <summary>
        /// Set true by either setter, and cleared by Update once both values come within 0.1 of
        /// their targets.
        /// </summary>
        private bool isMoving;

        private Vector3 _pos_root, _rotation_root, _pos_camera, _rotation_camera;

		#endregion


        #region Unity Method

        void Awake()
        {
            instance = this;
        
        }
        void Update()
        {
            if (isMoving)
            {
                _pos_root = gameObject.transform.localPosition;
                _pos_camera = mainGameCamera.gameObject.transform.localPosition;

                _rotation_root = gameObject.transform.localEulerAngles;
                _rotation_camera = mainGameCamera.gameObject.transform.localEulerAngles;


                // Each frame closes 30% of the yaw gap. Easing from 180 toward 255 gives 202.5 on
                // the first frame. The gap of 75 shrinks by 0.7 each frame and drops under 0.1
                // after 19 frames. The rate is per frame, not per second.
                _rotation_root.y += ((_targetRotate_root.y - _rotation_root.y) * 0.3f);
                gameObject.transform.localEulerAngles = _rotation_root;

                // The camera's local z takes the same 30% step; x and y are written back
                // unchanged.
                _pos_camera.z += ((_targetPosition_camera.z - _pos_camera.z) * 0.3f);
                mainGameCamera.gameObject.transform.localPosition = _pos_camera;

                // Stops once both rotation and distance are within 0.1 of their targets.
                if (Vector3.Distance(_rotation_root, _targetRotate_root) < 0.1f && Vector3.Distance(_pos_camera, _targetPosition_camera) < 0.1f)
                {
                    isMoving = false;
                }
            }
        }

        #endregion


        #region Methods


        public void SetRotateRootHor(float r_p)
        {
            isMoving = true;
            _targetRotate_root.y = r_p;
        }

        public void SetDistanceCamera(float d_p)
        {
            isMoving = true;
            _targetPosition_camera.z = d_p;
        }

        public void SetCameraPreset_PlayerSpecial()
        {
            SetRotateRootHor(ROTATE_AT_PLAYER);
            SetDistanceCamera(CAMERA_APPROACH_CHARACTER);
        
        }

        public void SetCameraPreset_EnemySpecial()
        {
            SetRotateRootHor(ROTATE_AT_ENEMY);
            SetDistanceCamera(CAMERA_APPROACH_CHARACTER);
        
        }

        /// <summary>
        /// Resets the rig to a yaw of 180 and a camera z of 0, eased like any other target.
        /// </summary>
        public void SetCameraInit()
        {
            SetRotateRootHor(180f);
            SetDistanceCamera(0f);
        }
        #endregion



}
