// Stand-in for Unity's small types and helpers (Vector3, Quaternion, Color, Mathf, Random, Debug, assets,
// attributes). There is no renderer and no sound device here: Gizmos draw nothing and AudioSource plays
// nothing.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static float Distance (Vector3 a, Vector3 b) {
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			float distance = Distance(current, target);
			if (distance <= maxDistanceDelta) return target;
			float t = maxDistanceDelta / distance;
			return new Vector3(current.x + (target.x - current.x) * t, current.y + (target.y - current.y) * t, current.z + (target.z - current.z) * t);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
	}

	public struct Color {
		public float r, g, b, a;
		public static Color green { get { return new Color { g = 1f, a = 1f }; } }
	}

	public static class Gizmos {
		public static Color color;

		public static void DrawWireSphere (Vector3 center, float radius) {
		}
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	public class GUISkin : Object {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public AudioClip clip;

		public void Play () {
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public static class Debug {
		/// <summary>
		/// Writes to standard output, which Play.Run redirects and returns, not to Unity's console.
		/// </summary>
		public static void Log (object message) {
			Console.WriteLine(message);
		}

		public static void LogError (object message) {
			Console.WriteLine("Error: " + message);
		}
	}

	public static class Mathf {
		public static float Lerp (float a, float b, float t) {
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}

		public static float Floor (float f) {
			return (float)Math.Floor(f);
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		/// <summary>
		/// NextDouble never returns 1, so this stub's value stays below 1, whereas Unity's
		/// Random.value can return 1.
		/// </summary>
		public static float value { get { return (float)random.NextDouble(); } }

		/// <summary>The upper bound is excluded.</summary>
		public static int Range (int min, int max) {
			return max > min ? random.Next(min, max) : min;
		}

		public static int RandomRange (int min, int max) {
			return Range(min, max);
		}
	}

	public sealed class ContextMenu : Attribute {
		/// <summary>
		/// The item name is dropped here, whereas Unity's ContextMenu keeps it in its menuItem
		/// field.
		/// </summary>
		public ContextMenu (string itemName) {
		}
	}

	public sealed class HideInInspector : Attribute {
	}

	public sealed class RequireComponent : Attribute {
		public readonly Type requiredComponent;

		public RequireComponent (Type requiredComponent) {
			this.requiredComponent = requiredComponent;
		}
	}
}
