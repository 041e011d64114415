// Stand-in for the Unity engine: the legacy particle system (Particle, ParticleEmitter, ParticleAnimator); particles live and expire, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Particle
	{
		Vector3 m_Position;
		Vector3 m_Velocity;
		float m_Size;
		float m_Energy;
		Color m_Color;

		public Vector3 position
		{
			get
			{
				return m_Position;
			}
			set
			{
				m_Position = value;
			}
		}

		public Vector3 velocity
		{
			get
			{
				return m_Velocity;
			}
			set
			{
				m_Velocity = value;
			}
		}

		public float size
		{
			get
			{
				return m_Size;
			}
			set
			{
				m_Size = value;
			}
		}

		public float energy
		{
			get
			{
				return m_Energy;
			}
			set
			{
				m_Energy = value;
			}
		}

		public Color color
		{
			get
			{
				return m_Color;
			}
			set
			{
				m_Color = value;
			}
		}
	}

	// Particles age lazily in scaled time: whenever the emitter is used, the time since its last use
	// is taken off their energy (a particle dies at energy 0) and they move by their velocity; while
	// emit is on and the object is active, (minEmission + maxEmission) / 2 new particles a second are added.
	public class ParticleEmitter : Component
	{
		const int MaxParticles = 1000;
		static readonly System.Random rng = new System.Random(1);

		bool emitValue = true;
		float minSizeValue = 0.1f;
		float maxSizeValue = 0.1f;
		float minEnergyValue = 3f;
		float maxEnergyValue = 3f;
		float minEmissionValue = 50f;
		float maxEmissionValue = 50f;
		Vector3 worldVelocityValue;
		Vector3 localVelocityValue;

		Particle[] live = new Particle[0];
		float lastUpdate = float.NaN;
		float emissionCarry;

		internal ParticleEmitter()
		{
		}

		public bool emit
		{
			get
			{
				return emitValue;
			}
			set
			{
				Advance();
				emitValue = value;
			}
		}

		public float minSize
		{
			get
			{
				return minSizeValue;
			}
			set
			{
				minSizeValue = value;
			}
		}

		public float maxSize
		{
			get
			{
				return maxSizeValue;
			}
			set
			{
				maxSizeValue = value;
			}
		}

		public float minEnergy
		{
			get
			{
				return minEnergyValue;
			}
			set
			{
				minEnergyValue = value;
			}
		}

		public float maxEnergy
		{
			get
			{
				return maxEnergyValue;
			}
			set
			{
				maxEnergyValue = value;
			}
		}

		public float minEmission
		{
			get
			{
				return minEmissionValue;
			}
			set
			{
				minEmissionValue = value;
			}
		}

		public float maxEmission
		{
			get
			{
				return maxEmissionValue;
			}
			set
			{
				maxEmissionValue = value;
			}
		}

		public Vector3 worldVelocity
		{
			get
			{
				return worldVelocityValue;
			}
			set
			{
				worldVelocityValue = value;
			}
		}

		public Vector3 localVelocity
		{
			get
			{
				return localVelocityValue;
			}
			set
			{
				localVelocityValue = value;
			}
		}

		public int particleCount
		{
			get
			{
				Advance();
				return live.Length;
			}
		}

		// A copy of the live particles; setting them replaces the live ones, and those with no energy left die.
		public Particle[] particles
		{
			get
			{
				Advance();
				return (Particle[])live.Clone();
			}
			set
			{
				Advance();
				List<Particle> kept = new List<Particle>();
				if (value != null)
				{
					foreach (Particle p in value)
					{
						if (p.energy > 0f)
						{
							kept.Add(p);
						}
					}
				}
				live = kept.ToArray();
			}
		}

		public void ClearParticles()
		{
			Advance();
			live = new Particle[0];
		}

		// Emits count new particles; as in Unity, a negative count emits none and removes none.
		public void Emit(int count)
		{
			Advance();
			if (count < 0)
			{
				return;
			}
			AddNew(count);
		}

		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color)
		{
			Advance();
			if (energy <= 0f || live.Length >= MaxParticles)
			{
				return;
			}
			Particle p = new Particle();
			p.position = pos;
			p.velocity = velocity;
			p.size = size;
			p.energy = energy;
			p.color = color;
			Append(new Particle[] { p });
		}

		void AddNew(int count)
		{
			count = Math.Min(count, MaxParticles - live.Length);
			if (count <= 0)
			{
				return;
			}
			Transform t = transform;
			Vector3 velocity = worldVelocityValue + t.rotation * localVelocityValue;
			Particle[] born = new Particle[count];
			for (int i = 0; i < count; i++)
			{
				born[i].position = t.position;
				born[i].velocity = velocity;
				born[i].size = Between(minSizeValue, maxSizeValue);
				born[i].energy = Between(minEnergyValue, maxEnergyValue);
				born[i].color = new Color(1f, 1f, 1f, 1f);
			}
			Append(born);
		}

		void Append(Particle[] born)
		{
			Particle[] all = new Particle[live.Length + born.Length];
			Array.Copy(live, all, live.Length);
			Array.Copy(born, 0, all, live.Length, born.Length);
			live = all;
		}

		static float Between(float a, float b)
		{
			return a + (b - a) * (float)rng.NextDouble();
		}

		bool Runs
		{
			get
			{
				GameObject go = gameObject;
				return IsAlive(this) && go != null && go.inScene && !go.isAsset && go.activeFlag;
			}
		}

		void Advance()
		{
			float now = Time.time;
			if (float.IsNaN(lastUpdate))
			{
				lastUpdate = now;
				return;
			}
			float dt = now - lastUpdate;
			if (dt <= 0f)
			{
				return;
			}
			lastUpdate = now;
			if (live.Length > 0)
			{
				List<Particle> kept = new List<Particle>(live.Length);
				foreach (Particle p in live)
				{
					Particle q = p;
					q.energy = p.energy - dt;
					if (q.energy > 0f)
					{
						q.position = p.position + p.velocity * dt;
						kept.Add(q);
					}
				}
				live = kept.ToArray();
			}
			if (emitValue && Runs)
			{
				emissionCarry += (minEmissionValue + maxEmissionValue) * 0.5f * dt;
				int n = (int)Math.Floor(emissionCarry);
				emissionCarry -= n;
				AddNew(n);
			}
			else
			{
				emissionCarry = 0f;
			}
		}
	}

	/// <summary>
	/// The colour animation and force set here are only stored: no emitter's particles are coloured
	/// or pushed by them. Unity's ParticleAnimator, by contrast, animates the colour of the
	/// particles on its object and adds the force to their velocity.
	/// </summary>
	public class ParticleAnimator : Component
	{
		Color[] colorAnimationValue = new Color[]
		{
			new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 1f)
		};
		Vector3 forceValue;

		internal ParticleAnimator()
		{
		}

		public Color[] colorAnimation
		{
			get
			{
				return (Color[])colorAnimationValue.Clone();
			}
			set
			{
				colorAnimationValue = value != null ? (Color[])value.Clone() : new Color[0];
			}
		}

		public Vector3 force
		{
			get
			{
				return forceValue;
			}
			set
			{
				forceValue = value;
			}
		}
	}
}
