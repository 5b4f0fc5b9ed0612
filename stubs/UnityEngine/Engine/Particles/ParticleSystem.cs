// Stand-in for Unity's ParticleSystem: nothing is simulated or drawn; it keeps its playing state, a particle count
// (Emit adds, Clear empties) and the settings written through its modules, which (as in Unity) are views on the system.
namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }

    public class ParticleSystem : Component
    {
        private float duration = 5f;
        private bool looping = true;
        private bool playOnAwake = true;
        private ParticleSystemSimulationSpace simulationSpace;
        private Transform customSimulationSpace;
        private MinMaxGradient startColor = Color.white;
        private MinMaxCurve startSize = 1f;
        private bool startRotation3D;
        private bool emissionEnabled = true;
        private MinMaxCurve rateOverTime = 10f;
        private MinMaxCurve rateOverDistance = 0f;
        private Burst[] bursts = new Burst[0];
        private MeshRenderer shapeMeshRenderer;

        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isStopped => !isPlaying && !isPaused;
        public int particleCount { get; private set; }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);

        /// <summary>
        /// Only flags the system as playing: no particles are emitted here, and child systems are
        /// not started, whereas Unity's Play also plays children by default.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            isPaused = false;
        }

        public void Stop()
        {
            isPlaying = false;
            isPaused = false;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            isPlaying = false;
            isPaused = true;
        }

        public void Clear() => particleCount = 0;
        /// <summary>
        /// The count rises only through Emit and falls only through Clear, since no particle here
        /// reaches the end of its lifetime as it would in Unity.
        /// </summary>
        public void Emit(int count) => particleCount += count;

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { this.constant = constant; }
            public float constant { get; set; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }
            public Color color { get; set; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct Burst
        {
            public Burst(float time, short minCount, short maxCount, int cycleCount, float repeatInterval)
            {
                this.time = time;
                this.minCount = minCount;
                this.maxCount = maxCount;
                this.cycleCount = cycleCount;
                this.repeatInterval = repeatInterval;
            }

            public float time { get; set; }
            public short minCount { get; set; }
            public short maxCount { get; set; }
            public int cycleCount { get; set; }
            public float repeatInterval { get; set; }
        }

        public struct MainModule
        {
            private readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }

            public float duration { get => ps.duration; set => ps.duration = value; }
            public bool loop { get => ps.looping; set => ps.looping = value; }
            public bool playOnAwake { get => ps.playOnAwake; set => ps.playOnAwake = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => ps.simulationSpace; set => ps.simulationSpace = value; }
            public Transform customSimulationSpace { get => ps.customSimulationSpace; set => ps.customSimulationSpace = value; }
            public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value; }
            public MinMaxCurve startSize { get => ps.startSize; set => ps.startSize = value; }
            public bool startRotation3D { get => ps.startRotation3D; set => ps.startRotation3D = value; }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }

            public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => ps.rateOverTime; set => ps.rateOverTime = value; }
            public MinMaxCurve rateOverDistance { get => ps.rateOverDistance; set => ps.rateOverDistance = value; }
            public void SetBursts(Burst[] bursts) => ps.bursts = bursts ?? new Burst[0];
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }

            public MeshRenderer meshRenderer { get => ps.shapeMeshRenderer; set => ps.shapeMeshRenderer = value; }
        }
    }
}
