using UnityEngine;

namespace Core
{
    /// <summary>
    /// Base of the game's behaviours: the Unity messages as virtual methods, and the cached transform.
    /// </summary>
    public class Base : MonoBehaviour
    {
        private Transform _thisTransform;

        public Transform thisTransform
        {
            get
            {
                if (_thisTransform == null)
                {
                    _thisTransform = transform;
                }
                return _thisTransform;
            }
        }

        public virtual void Awake()
        {
            _thisTransform = transform;
        }

        public virtual void Start()
        {
        }

        public virtual void OnEnable()
        {
        }

        public virtual void OnDisable()
        {
        }

        public virtual void Update()
        {
        }
    }
}
