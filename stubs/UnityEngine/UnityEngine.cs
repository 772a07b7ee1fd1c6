/*
 * A stand-in for the Unity engine, not Unity: only the members that the scripts call,
 * and for the host a scene to build, this frame's input and one frame step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public static Vector2 zero = new Vector2(0, 0);
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 one = new Vector3(1, 1, 1);
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude { get { return (float) Math.Sqrt(x*x + y*y + z*z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return $"({x:F2}, {y:F2}, {z:F2})"; }
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x <= x + width && p.y >= y && p.y <= y + height; }
		public override string ToString() { return $"at ({x}, {y}, {width}, {height})"; }
	}

	public static class Mathf {
		public static float Pow(float f, float p) { return (float) Math.Pow(f, p); }
		public static int FloorToInt(float f) { return (int) Math.Floor(f); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static float Range(float min, float max) { return min + (float) random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public class GameObject {
		// the scene; a prefab is not in it
		public static List<GameObject> scene = new List<GameObject>();
		public string tag = "Untagged";
		public Transform transform = new Transform();
		internal List<Component> components = new List<Component>();

		public GameObject(bool prefab = false) {
			if(!prefab){
				scene.Add(this);
			}
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public static GameObject FindWithTag(string tag) { return scene.Find(o => o.tag == tag); }
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T[] GetComponents<T>() { return gameObject.components.OfType<T>().ToArray(); }

		/// <summary>
		/// The rotation argument is ignored, and the copy's eulerAngles stay at zero. In Unity, the
		/// copy takes its rotation from that argument.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = new GameObject();
			copy.tag = original.tag;
			copy.transform.position = position;
			copy.transform.localScale = original.transform.localScale;
			foreach(Component component in original.components){
				Component clone = (Component) component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			return copy;
		}
	}

	public class MonoBehaviour : Component {
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		// one frame: Start on what is new to the scene, then Update, then OnGUI
		public static void Step() {
			List<MonoBehaviour> all = GameObject.scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach(MonoBehaviour b in all){
				if(started.Add(b)){
					b.Call("Start");
				}
			}
			foreach(MonoBehaviour b in all){
				b.Call("Update");
			}
			foreach(MonoBehaviour b in all){
				b.Call("OnGUI");
			}
		}

		void Call(string name) {
			GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
	}

	public class Transform {
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;
		public Transform parent;

		/// <summary>
		/// Euler angles are simply added, so they can go negative or pass 360. Unity instead
		/// composes rotations and reports eulerAngles within 0 to 360.
		/// </summary>
		public void Rotate(Vector3 angles) { eulerAngles = eulerAngles + angles; }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
	}

	public class CharacterController : Component {
		public Vector3 velocity;
	}

	public class AudioClip {
		public string name;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool isPlaying;
		float level = 1;
		public float volume { get { return level; } set { level = Math.Clamp(value, 0f, 1f); } }
		public void Play() { isPlaying = true; }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class Screen {
		public static bool showCursor = true;
		/// <summary>
		/// The size is fixed at 800 by 600 here, while Unity reports the real screen or window
		/// size.
		/// </summary>
		public static int width = 800;
		public static int height = 600;
	}

	public static class Input {
		// set by the host for this frame
		public static HashSet<string> keys = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector2? click;

		public static bool GetKey(string name) { return keys.Contains(name); }
		public static float GetAxis(string name) { return axes.GetValueOrDefault(name); }
	}

	public enum RuntimePlatform { LinuxPlayer, OSXWebPlayer, WindowsWebPlayer, FlashPlayer }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		// read by the host at the end of the frame
		public static string levelToLoad;
		public static bool quitting;

		/// <summary>
		/// This only records the name for the host to read, whereas Unity loads the level itself.
		/// </summary>
		public static void LoadLevel(string name) { levelToLoad = name; }
		public static void Quit() { quitting = true; }
	}

	// drawn as text: one line a widget
	public static class GUI {
		static bool Clicked(Rect r) { return Input.click is Vector2 c && r.Contains(c); }

		public static void Box(Rect r, string text) { Console.WriteLine("box " + text + " " + r); }
		public static void Label(Rect r, string text) { Console.WriteLine("label " + text + " " + r); }

		public static bool Button(Rect r, string text) {
			Console.WriteLine("button " + text + " " + r);
			return Clicked(r);
		}

		public static float HorizontalSlider(Rect r, float value, float left, float right) {
			Console.WriteLine("slider " + value + " " + r);
			return Clicked(r) ? left + (Input.click.Value.x - r.x) / r.width * (right - left) : value;
		}
	}
}
