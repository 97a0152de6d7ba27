using UnityEngine;

namespace GARRILIA.Testing.Counters
{
    /// <summary>
    /// Measures the frame rate from Time.realtimeSinceStartup. PMProvidersManager starts no provider
    /// while it is too low.
    /// </summary>
    public class FPSCounter : MonoBehaviour
    {
        public static FPSCounter Instance;

        private float startTime;
        private float lastFrameTime;
        private int frames;

        /// <summary>
        /// The rate of the last frame; 0 until a frame has passed.
        /// </summary>
        public float Fps { get; private set; }
        public float AverageFPS { get; private set; }
        public float MinFPS { get; private set; }

        void Awake()
        {
            Instance = this;
            this.startTime = this.lastFrameTime = Time.realtimeSinceStartup;
        }

        public void Initialize(Transform parent)
        {
            this.transform.parent = parent;
        }

        void Update()
        {
            float now = Time.realtimeSinceStartup;
            if (now <= this.lastFrameTime)
            {
                return;
            }
            this.Fps = 1f / (now - this.lastFrameTime);
            this.lastFrameTime = now;
            this.frames++;
            this.AverageFPS = this.frames / (now - this.startTime);
            if (this.frames == 1 || this.Fps < this.MinFPS)
            {
                this.MinFPS = this.Fps;
            }
        }
    }
}
