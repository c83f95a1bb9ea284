// Stand-in for the Unity engine's rendering, sound and animation components: plain holders of
// what is set (nothing is drawn or heard), plus the few types the scripts only name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Shader shader;
		public void SetTextureOffset(string propertyName, Vector2 offset) { }
		public void SetTextureScale(string propertyName, Vector2 scale) { }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
		public bool enabled = true;
	}
	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { }
	}

	public class Mesh : Object { }
	public class MeshFilter : Component { public Mesh mesh; }

	public class Light : Behaviour { }

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;
		public static float fogDensity;
	}

	public class AnimationState { public float speed = 1; }

	/// <summary>Holds which clips play; clips have no length here, so a played clip plays until stopped.</summary>
	public class Animation : Behaviour
	{
		readonly HashSet<string> playing = new HashSet<string>();
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string clip]
		{
			get { if (!states.ContainsKey(clip)) states[clip] = new AnimationState(); return states[clip]; }
		}
		// The clips are still poses: while one plays it holds the object (after Update, as the engine
		// applies animation) where it was when the clip was played or blended in, so the camera's
		// idle view comes back after the cup-removal view.
		Vector3 posePosition;
		Quaternion poseRotation;
		void Hold() { posePosition = transform.position; poseRotation = transform.rotation; }
		public void LateUpdate() { if (playing.Count > 0) { transform.position = posePosition; transform.rotation = poseRotation; } }
		public bool IsPlaying(string clip) { return playing.Contains(clip); }
		public bool Play(string clip) { playing.Clear(); playing.Add(clip); Hold(); return true; }
		public void Stop() { playing.Clear(); }
		public void Blend(string clip, float targetWeight, float fadeLength)
		{
			if (targetWeight > 0) playing.Add(clip); else playing.Remove(clip);
			Hold();
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		internal int particles;
		public void Emit(int count) { particles += count; }
		public void ClearParticles() { particles = 0; }
	}

	public class AsyncOperation { }
	public struct NetworkPlayer { }
	public enum NetworkDisconnection { LostConnection, Disconnected }
	public enum NetworkConnectionError { NoError, InvalidPassword, ConnectionFailed, TooManyConnectedPlayers }
}
