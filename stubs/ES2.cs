// Small working replacement for Easy Save 2 (ES2), which no registry serves: files in
// Application.persistentDataPath. An identifier is "file" or "file?tag=name"; a file holds tagged values,
// each saved as its own copy.
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class ES2 {
	static BinaryFormatter formatter = new BinaryFormatter();

	static string FilePath(string identifier) { return Path.Combine(Application.persistentDataPath, identifier.Split('?')[0]); }

	static string Tag(string identifier) {
		int i = identifier.IndexOf("?tag=");
		return i < 0 ? "" : identifier.Substring(i + 5);
	}

	static Dictionary<string, byte[]> ReadFile(string identifier) {
		if (!File.Exists(FilePath(identifier))) return new Dictionary<string, byte[]>();
		using (FileStream stream = File.OpenRead(FilePath(identifier))) return (Dictionary<string, byte[]>)formatter.Deserialize(stream);
	}

	static void Write(object value, string identifier) {
		Dictionary<string, byte[]> values = Tag(identifier) == "" ? new Dictionary<string, byte[]>() : ReadFile(identifier);
		var buffer = new MemoryStream();
		formatter.Serialize(buffer, value);
		values[Tag(identifier)] = buffer.ToArray();
		using (FileStream stream = File.Create(FilePath(identifier))) formatter.Serialize(stream, values);
	}

	static object Read(string identifier) { return formatter.Deserialize(new MemoryStream(ReadFile(identifier)[Tag(identifier)])); }

	public static bool Exists(string identifier) {
		return File.Exists(FilePath(identifier)) && (Tag(identifier) == "" || ReadFile(identifier).ContainsKey(Tag(identifier)));
	}

	public static void Save<T>(T value, string identifier) { Write(value, identifier); }
	public static void Save<T>(List<T> value, string identifier) { Write(value, identifier); }
	public static T Load<T>(string identifier) { return (T)Read(identifier); }
	public static List<T> LoadList<T>(string identifier) { return (List<T>)Read(identifier); }
	public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier) { return (Dictionary<TKey, TValue>)Read(identifier); }
}
