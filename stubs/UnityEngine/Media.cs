// Stand-in for Unity's audio, particles and renderers. The speaker: an AudioSource plays a clip
// for the clip's length in game time and each sound started is printed. Particle systems,
// renderers, materials and trails only keep their state, for the screen and the tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public readonly float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		private float volumeValue = 1f;
		private double endTime = -1;
		private double pausedLeft = -1;

		public float volume
		{
			get { return volumeValue; }
			set { volumeValue = Mathf.Clamp01(value); }
		}

		public bool isPlaying { get { return live && pausedLeft < 0 && Engine.time < endTime; } }

		public void Play() { StartClip(clip, loop); }

		public void PlayOneShot(AudioClip oneShot) { StartClip(oneShot, false); }

		public void Pause()
		{
			if (isPlaying) pausedLeft = endTime - Engine.time;
		}

		public void UnPause()
		{
			if (pausedLeft < 0) return;
			endTime = Engine.time + pausedLeft;
			pausedLeft = -1;
		}

		private void StartClip(AudioClip played, bool looping)
		{
			if (played == null) return;
			endTime = looping ? double.MaxValue : Engine.time + played.length;
			pausedLeft = -1;
			Console.WriteLine("sound: " + played.name + " on " + name);
		}

		internal override void OnLive(bool live)
		{
			if (live && playOnAwake) Play();
			else if (!live) endTime = pausedLeft = -1;
		}
	}

	public class ParticleSystem : Component
	{
		private const float duration = 1f;
		public bool loop;
		private bool playing;
		private double startTime;

		public bool isPlaying { get { return playing && (loop || Engine.time < startTime + duration); } }
		public bool isStopped { get { return !isPlaying; } }

		public void Play()
		{
			if (isPlaying) return;
			playing = true;
			startTime = Engine.time;
		}

		public void Stop(bool withChildren = true) { playing = false; }

		/// <summary>No particles are simulated, so there are none to clear.</summary>
		public void Clear() { }
	}

	public class Material
	{
		private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

		public void SetVector(string name, Vector4 value) { vectors[name] = value; }

		public Vector4 GetVector(string name)
		{
			Vector4 value;
			vectors.TryGetValue(name, out value);
			return value;
		}
	}

	public class Renderer : Behaviour
	{
		public Material material = new Material();
	}

	public class TrailRenderer : Renderer
	{
	}
}
