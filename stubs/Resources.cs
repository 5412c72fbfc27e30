// Stand-in for Unity's asset loading and stored settings. Resources.Load finds a prefab by name in the game's
// prefab data (Resources/prefabs.json beside the program); Instantiate builds a live copy of it. PlayerPrefs keeps
// key=value lines in the file that PLAYERPREFS_FILE names, playerprefs.txt in the working folder by default.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	class Prefab : Object {
		internal Type type;
	}

	// An entry maps component type names to their field values; "children" maps child names to entries, "position"
	// is the local position and "active": false starts the object hidden. A reference field names an object of the
	// prefab; one that the data leaves unset gets a child named after the field, holding that component.
	public static class Resources {
		static readonly JsonElement prefabs = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "prefabs.json"))).RootElement;
		static readonly JsonElement none = JsonDocument.Parse("{}").RootElement;
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static Object Load(string path, Type systemTypeInstance) {
			return prefabs.TryGetProperty(path, out _) ? new Prefab { name = path, type = systemTypeInstance } : null;
		}

		internal static Object Instantiate(Prefab prefab) {
			List<(Component, JsonElement)> made = new List<(Component, JsonElement)>();
			GameObject root = Build(prefab.name, prefabs.GetProperty(prefab.name), null, made);
			for (int i = 0; i < made.Count; i++) Fill(made[i].Item1, made[i].Item2, root, made);
			Engine.Wake(made.Select(m => m.Item1));
			return prefab.type == typeof(GameObject) ? root : root.GetComponent(prefab.type);
		}

		static GameObject Build(string name, JsonElement entry, Transform parent, List<(Component, JsonElement)> made) {
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			go.transform.localPosition = new Vector3();
			foreach (JsonProperty p in entry.EnumerateObject()) {
				if (p.Name == "children") {
					foreach (JsonProperty child in p.Value.EnumerateObject()) Build(child.Name, child.Value, go.transform, made);
				} else if (p.Name == "active") {
					go.active = p.Value.GetBoolean();
				} else if (p.Name == "position") {
					go.transform.localPosition = p.Value.Deserialize<Vector3>(options);
				} else {
					made.Add((go.Attach(Engine.TypeNamed(p.Name)), p.Value));
				}
			}
			return go;
		}

		static void Fill(Component component, JsonElement fields, GameObject root, List<(Component, JsonElement)> made) {
			foreach (JsonProperty p in fields.EnumerateObject()) {
				FieldInfo field = component.GetType().GetField(p.Name);
				field.SetValue(component, Value(p.Value, field.FieldType, root));
			}
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (!field.FieldType.IsSubclassOf(typeof(Object)) || !(field.GetValue(component) is null)) continue;
				if (field.FieldType != typeof(GameObject) && !field.FieldType.IsSubclassOf(typeof(Component))) {
					field.SetValue(component, Named(field.FieldType, field.Name));
					continue;
				}
				GameObject holder = Find(component.transform, field.Name) ?? Build(field.Name, none, component.transform, made);
				if (field.FieldType == typeof(GameObject)) {
					field.SetValue(component, holder);
					continue;
				}
				Component held = holder.GetComponent(field.FieldType);
				if (held is null) {
					held = holder.Attach(field.FieldType);
					made.Add((held, none));
				}
				field.SetValue(component, held);
			}
		}

		static object Value(JsonElement value, Type type, GameObject root) {
			if (type == typeof(GameObject)) return Find(root.transform, value.GetString());
			if (type.IsSubclassOf(typeof(Component))) return Find(root.transform, value.GetString()).GetComponent(type);
			if (type.IsSubclassOf(typeof(Object))) return Named(type, value.GetString());
			if (type == typeof(List<GameObject>)) return value.EnumerateArray().Select(v => Find(root.transform, v.GetString())).ToList();
			return value.Deserialize(type, options);
		}

		static Object Named(Type type, string name) {
			Object o = (Object)Activator.CreateInstance(type);
			o.name = name;
			return o;
		}

		static GameObject Find(Transform t, string name) {
			if (t.gameObject.name == name) return t.gameObject;
			return t.children.Select(c => Find(c, name)).FirstOrDefault(g => !(g is null));
		}
	}

	public static class PlayerPrefs {
		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

		static Dictionary<string, int> Read() {
			if (!File.Exists(FilePath)) return new Dictionary<string, int>();
			return File.ReadAllLines(FilePath).Where(l => l.Contains('=')).Select(l => l.Split('='))
				.ToDictionary(p => p[0].Trim(), p => int.Parse(p[1]));
		}

		public static int GetInt(string key, int defaultValue) {
			int value;
			return Read().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Dictionary<string, int> all = Read();
			all[key] = value;
			File.WriteAllLines(FilePath, all.Select(p => p.Key + "=" + p.Value));
		}
	}
}
