/*
 * Prepares child particle systems as one-shot effects that last LifeTime seconds, then starts them
 * together in Start. Each listed renderer is also set to full alpha through a shared property
 * block.
 */
using UnityEngine;
 
namespace MagicalFX
{
	public class WakeEffects : MonoBehaviour
	{
        public ParticleSystem[] Particles;
        public FX_FadeToGround[] Faders;
        public Renderer[] Renderers;
        public Light[] Lights;
		public float LifeTime = 20f;
        private MaterialPropertyBlock block;

        void Awake()
		{
			// Empty inspector arrays are filled from this object's children. The Renderers array
			// is used only as assigned.
			if (Particles.Length <= 0)
                Particles = transform.GetComponentsInChildren<ParticleSystem>();
            if (Faders.Length <= 0)
                Faders = transform.GetComponentsInChildren<FX_FadeToGround>();
            if (Lights.Length <= 0)
                Lights = transform.GetComponentsInChildren<Light>();

			// A system's duration can only be changed while it is stopped and not playing. That is
			// why this loop runs before the one that sets duration and looping.
			for (var i = 0; i < Particles.Length; i++) {
                Particles[i].Pause();
                Particles[i].Stop();
                Particles[i].Clear();
            }
            for (var i = 0; i < Particles.Length; i++)
			{
				var main = Particles[i].main;
				main.duration = LifeTime;
				main.loop = false;
			}
		}

		void Start()
        {
            // A property block sets per-renderer values without creating new material instances.
            block = new MaterialPropertyBlock();
            for (var i = 0; i < Particles.Length; i++)
                Particles[i].Play();

            float val = 1;
            for (var i = 0; i < Renderers.Length; i++)
            {
                Renderers[i].GetPropertyBlock(block);
                // Alpha is set to 1 and cutoff to 0, so each renderer starts fully visible.
                block.SetFloat("_Alpha", val);
                block.SetFloat("_Cutoff", 1f - val);
                Renderers[i].SetPropertyBlock(block);
            }
        }
    }
}
