// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): not Unity itself, only the members that the
// scene scripts, the plug-in, the example and the tests call, so that they run as a plain .NET program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class Object {
	}

	public class Component : Object {
	}

	public class MonoBehaviour : Component {
		/// <summary>
		/// Runs the routine to its end before it returns; what it yields is passed over.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) {
			while (routine.MoveNext()) {
			}
		}
	}

	public class GameObject : Object {
		private static readonly List<GameObject> scene = new List<GameObject>();
		private readonly List<Component> components = new List<Component>();
		private readonly string name;

		public GameObject(string name) {
			this.name = name;
			scene.Add(this);
		}

		/// <summary>
		/// The newest object of that name in the scene, or null.
		/// </summary>
		public static GameObject Find(string name) {
			return scene.FindLast(gameObject => gameObject.name == name);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}
	}

	public class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public class Texture : Object {
	}

	/// <summary>
	/// Keeps the encoded image it was made from; nothing is decoded.
	/// </summary>
	public class Texture2D : Texture {
		private readonly byte[] data;

		internal Texture2D(byte[] data) {
			this.data = data;
		}

		public byte[] EncodeToPNG() {
			return data;
		}
	}

	public class Resources {
		/// <summary>
		/// Reads NAME.png from the Resources folder beside the program; null when there is none.
		/// </summary>
		public static Object Load(string path) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			return File.Exists(file) ? new Texture2D(File.ReadAllBytes(file)) : null;
		}
	}

	public class Application {
		public static readonly string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d");
	}
}

namespace UnityEngine.UI {
	public class RawImage : MonoBehaviour {
		public Texture texture;
	}
}
