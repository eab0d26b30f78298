// Stand-in for the Unity engine: particle systems hold a particle list; nothing simulates them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public Vector3 velocity;
			public float lifetime;
			public float startLifetime;
			public float size;
			public float rotation;
			public float angularVelocity;
			public Color32 color;
			public uint randomSeed;
			public Vector3 axisOfRotation;
		}

		readonly List<Particle> particles = new List<Particle>();

		public float emissionRate = 10f;
		public int maxParticles = 1000;

		/// <summary>Copies up to the array's length of the live particles and returns how many.</summary>
		public int GetParticles(Particle[] result)
		{
			int count = Math.Min(result.Length, particles.Count);
			particles.CopyTo(0, result, 0, count);
			return count;
		}

		/// <summary>Replaces the particles with the first size entries (at most maxParticles).</summary>
		public void SetParticles(Particle[] source, int size)
		{
			particles.Clear();
			for (int i = 0; i < Math.Min(Math.Min(size, source.Length), maxParticles); i++)
			{
				particles.Add(source[i]);
			}
		}
	}

	public class ParticleSystemRenderer : Renderer
	{
	}

	public class ParticleEmitter : Component
	{
	}

	public class ParticleAnimator : Component
	{
	}

	public class ParticleRenderer : Renderer
	{
	}
}
