// The host's part of the engine stand-in: builds a scene from a script (what a scene file would
// hold), gives the input of each frame, steps the frames and prints what is on the objects.
// Usage: dotnet run --project example -- FILE   (FILE holds the commands; - reads standard input)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	public static void Main(string[] args)
	{
		// Any other argument count prints the usage line and exits with code 2 before a reader is
		// opened.
		if (args.Length != 1) {
			Console.Error.WriteLine("usage: example FILE   (- reads standard input)");
			Environment.Exit(2);
		}
		using (var reader = args[0] == "-" ? Console.In : new StreamReader(args[0])) {
			new SceneScript().Run(reader);
		}
	}
}

/// <summary>
/// Runs a scene script one command per line. The first word picks the command, the second is
/// usually an object path or field name, and the rest are values. A failing line is reported and
/// the next line still runs, with whatever the failing line did before it threw kept.
/// </summary>
public class SceneScript
{
	const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>
	/// Maps each path to the object GetOrMake made for it; "UI/Panel" also records its ancestor
	/// under "UI", so both paths resolve without a scene search.
	/// </summary>
	readonly Dictionary<string, GameObject> m_Made = new Dictionary<string, GameObject>();
	/// <summary>
	/// Scene names declared once the first scene exists or frames have run, with their component
	/// types; OnSceneLoaded reads it. Declaring a name again replaces its type.
	/// </summary>
	readonly Dictionary<string, Type> m_LaterScenes = new Dictionary<string, Type>();
	/// <summary>
	/// Set by the first frames or seconds command; from then on Start does nothing and every scene
	/// command is deferred.
	/// </summary>
	bool m_Started;

	/// <summary>The component of the first scene's object.</summary>
	public Component main { get; private set; }

	/// <summary>A new world: the engine stand-in is reset.</summary>
	public SceneScript()
	{
		EngineHost.Reset();
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	public void Run(TextReader reader)
	{
		string line;
		// n counts every line read, blank and comment lines too, so the number in an error matches
		// the file's line.
		for (var n = 1; (line = reader.ReadLine()) != null; n++) {
			try {
				Execute(line);
			}
			catch (Exception e) {
				// Call reaches methods through reflection, and Invoke wraps what they throw; one
				// level is unwrapped so the message names the real exception.
				var inner = e is TargetInvocationException t ? t.InnerException : e;
				EngineHost.output($"line {n}: {inner.GetType().Name}: {inner.Message}");
			}
		}
	}

	public void Run(string script) => Run(new StringReader(script));

	public void Execute(string line)
	{
		// Everything from the first '#' is dropped, so '#' cannot appear inside a value.
		var hash = line.IndexOf('#');
		// A null separator splits on any whitespace: "set speed  3.5 # fast" gives ["set",
		// "speed", "3.5"].
		var words = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		// Words from the third on, joined by single spaces, so runs of spaces collapse: "value
		// Name a   b" gives "a b".
		var rest = words.Length > 2 ? string.Join(" ", words.Skip(2)) : "";
		switch (words[0]) {
			case "scene":
				// "scene NAME [TYPE]": without a type word, the component type is looked up by the
				// scene's own name.
				Scene(words[1], FindType(words.Length > 2 ? words[2] : words[1]));
				break;
			case "object":
				// "object PATH TYPE...": naming an existing path again adds more components to the
				// same object, in the order written.
				var go = GetOrMake(words[1]);
				foreach (var name in words.Skip(2)) {
					go.AddComponent(FindType(name));
				}
				break;
			case "set":
				Set(words[1], rest);
				break;
			case "options":
				// One option per word, so an option text cannot hold a space.
				Find(words[1]).GetComponent<Dropdown>().options = words.Skip(2).Select(w => new Dropdown.OptionData(w)).ToList();
				break;
			case "key":
				foreach (var key in words.Skip(1)) {
					// Names are parsed one by one, case-sensitively, so an unknown name throws
					// after the earlier keys on the line were already pressed.
					EngineHost.PressKey(Enum.Parse<KeyCode>(key));
				}
				break;
			case "io":
				UJKIO.Press(Enum.Parse<BooleanInputType>(words[1]));
				break;
			case "ioerror":
				UJKIO.SetErrorCode(int.Parse(words[1]));
				break;
			case "mouse":
				// z is always 0 and the remaining words are button numbers: "mouse 10 20 0" gives
				// (10, 20, 0) with button 0, "mouse 10 20" no buttons.
				EngineHost.SetMouse(new Vector3(ParseFloat(words[1]), ParseFloat(words[2]), 0), words.Skip(3).Select(int.Parse).ToArray());
				break;
			case "click":
				var button = Find(words[1]).GetComponent<Button>();
				// A hidden, disabled or non-interactable button is skipped without an error.
				if (button.isActiveAndEnabled && button.interactable) {
					button.onClick.Invoke();
				}
				break;
			case "value":
				// words[2] is read even for an input field, which takes its text from rest
				// instead; "value Name" alone throws before anything changes.
				Value(Find(words[1]), words[2], rest);
				break;
			case "call":
				Call(Find(words[1]), words[2], words.Skip(3).ToArray());
				break;
			case "frames":
				// Start runs before the first step, so Fill sees every field the earlier set lines
				// gave and leaves them as set.
				Start();
				// A count of 0 or less steps nothing but still starts the world.
				for (var i = int.Parse(words[1]); i > 0; i--) {
					EngineHost.Step();
				}
				break;
			case "seconds":
				Start();
				EngineHost.StepSeconds(ParseFloat(words[1]));
				break;
			case "print":
				Print(Find(words[1]), words[1]);
				break;
			default:
				throw new ArgumentException($"unknown command '{words[0]}'");
		}
	}

	/// <summary>
	/// Only the first scene declared before any frame loads at once; its load stays open until
	/// Start calls EndLoad.
	/// </summary>
	void Scene(string name, Type type)
	{
		if (main != null || m_Started) {
			m_LaterScenes[name] = type;
			return;
		}
		EngineHost.BeginLoad(name);
		main = GetOrMake(name).AddComponent(type);
	}

	/// <summary>
	/// LoadPending raises sceneLoaded between BeginLoad and EndLoad, so this object and those Fill
	/// makes under it are created while that scene loads. It is not put in m_Made, so Find reaches
	/// it only through GameObject.Find.
	/// </summary>
	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (m_LaterScenes.TryGetValue(scene.name, out var type)) {
			Fill(new GameObject(scene.name).AddComponent(type));
		}
	}

	/// <summary>The first scene's object wakes, with what the script wired.</summary>
	void Start()
	{
		if (m_Started) {
			return;
		}
		m_Started = true;
		if (main != null) {
			Fill(main);
			EngineHost.EndLoad();
		}
	}

	/// <summary>
	/// Keys each prefix in turn: "UI/Panel/OK" looks up "UI", "UI/Panel", then "UI/Panel/OK",
	/// making any missing or destroyed one under the previous.
	/// </summary>
	GameObject GetOrMake(string path)
	{
		GameObject parent = null;
		var parts = path.Split('/');
		for (var i = 0; i < parts.Length; i++) {
			var sub = string.Join("/", parts.Take(i + 1));
			if (!m_Made.TryGetValue(sub, out var go) || go == null) {
				go = new GameObject(parts[i]);
				go.transform.SetParent(parent?.transform, false);
				m_Made[sub] = go;
			}
			parent = go;
		}
		return parent;
	}

	/// <summary>An object made by the script, else one GameObject.Find finds, else a field of the first scene's component.</summary>
	public GameObject Find(string path)
	{
		if (m_Made.TryGetValue(path, out var go) && go != null) {
			return go;
		}
		go = GameObject.Find(path);
		// Fill names its objects after fields, so "print m_Panel" finds the object made for main's
		// field m_Panel.
		if (go == null && main != null && FindField(main.GetType(), path)?.GetValue(main) is Object o) {
			go = o as GameObject ?? (o as Component)?.gameObject;
		}
		return go ?? throw new ArgumentException($"no object '{path}'");
	}

	/// <summary>
	/// Walking with DeclaredOnly reaches private fields of base classes, which GetField on the
	/// derived type alone does not return; the most derived match wins.
	/// </summary>
	static FieldInfo FindField(Type type, string name)
	{
		for (; type != null; type = type.BaseType) {
			var field = type.GetField(name, AnyInstance | BindingFlags.DeclaredOnly);
			if (field != null) {
				return field;
			}
		}
		return null;
	}

	static Type FindType(string name)
	{
		var types = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name == "Assembly-CSharp").SelectMany(a => a.GetTypes()).ToList();
		// A full-name match is preferred; for a plain name repeated across namespaces, the first
		// type GetTypes lists wins.
		return types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name)
			?? throw new ArgumentException($"no type '{name}'");
	}

	void Set(string fieldName, string value)
	{
		// Fields are always set on main, so set needs a scene declared first; otherwise main is
		// null and this throws.
		var field = FindField(main.GetType(), fieldName) ?? throw new ArgumentException($"no field '{fieldName}'");
		var type = field.FieldType;
		// A List field grows by one element per set line, made first when null: "set ids 3" twice
		// gives [3, 3].
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
			if (field.GetValue(main) == null) {
				field.SetValue(main, Activator.CreateInstance(type));
			}
			((IList)field.GetValue(main)).Add(Convert(value, type.GetGenericArguments()[0]));
		}
		else {
			field.SetValue(main, Convert(value, type));
		}
	}

	object Convert(string text, Type type)
	{
		if (typeof(Object).IsAssignableFrom(type)) {
			var go = Find(text);
			// For a component type, the first matching component on that object is used, or null
			// if it has none.
			return type == typeof(GameObject) ? go : go.GetComponent(type);
		}
		if (type == typeof(string)) {
			return text;
		}
		if (type.IsEnum) {
			return Enum.Parse(type, text);
		}
		if (type == typeof(Vector3)) {
			var xyz = text.Split(',').Select(ParseFloat).ToArray();
			return new Vector3(xyz[0], xyz[1], xyz[2]);
		}
		// Invariant culture makes "0.5" parse the same on every locale.
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static float ParseFloat(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	/// <summary>
	/// The first of Slider, Dropdown and Toggle found decides how value is read; an object with
	/// none is treated as an input field, and with no InputField either this throws.
	/// </summary>
	static void Value(GameObject go, string value, string text)
	{
		if (go.GetComponent<Slider>() is Slider slider) {
			slider.value = ParseFloat(value);
		}
		else if (go.GetComponent<Dropdown>() is Dropdown dropdown) {
			dropdown.value = int.Parse(value);
		}
		else if (go.GetComponent<Toggle>() is Toggle toggle) {
			toggle.isOn = bool.Parse(value);
		}
		else {
			go.GetComponent<InputField>().text = text;
		}
	}

	/// <summary>Calls the method of that name on the object's first component that has one; missing arguments take their defaults.</summary>
	void Call(GameObject go, string methodName, string[] args)
	{
		foreach (var component in go.GetComponents<Component>()) {
			// The first method in GetMethods order with that name and at least as many parameters
			// as words wins; argument types play no part in the choice.
			var method = component.GetType().GetMethods(AnyInstance).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length >= args.Length);
			if (method != null) {
				var parameters = method.GetParameters();
				// Foo(int a, float b = 2) called with one word gets b = 2; a missing int without a
				// default gets 0, a missing reference parameter null.
				var values = parameters.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType)
					: p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
				var result = method.Invoke(component, values);
				// A method returning IEnumerator is run as a coroutine, so its steps happen in
				// later frames.
				if (result is IEnumerator routine && component is MonoBehaviour behaviour) {
					behaviour.StartCoroutine(routine);
				}
				return;
			}
		}
		throw new ArgumentException($"no method '{methodName}' on '{go.name}'");
	}

	/// <summary>
	/// Makes what a scene file would hold for the component's engine-typed fields that are still
	/// empty: a new object under it, named after the field, with a component of the field's type.
	/// </summary>
	static void Fill(object target, Transform under = null)
	{
		under = under ?? (target as Component)?.transform;
		// Stops at MonoBehaviour, so engine base-class fields are never filled; for a plain
		// serializable object it walks up to object.
		for (var type = target.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType) {
			foreach (var field in type.GetFields(AnyInstance | BindingFlags.DeclaredOnly)) {
				if (!field.IsPublic && !field.IsDefined(typeof(SerializeField))) {
					continue;
				}
				var fieldType = field.FieldType;
				var value = field.GetValue(target);
				// The cast to Object also catches a field whose object was destroyed; abstract
				// types are skipped since they cannot be created.
				if (typeof(Object).IsAssignableFrom(fieldType) && !fieldType.IsAbstract && (value == null || (Object)value == null)) {
					var go = new GameObject(field.Name);
					go.transform.SetParent(under, false);
					field.SetValue(target, fieldType == typeof(GameObject) ? go
						: fieldType == typeof(Transform) ? go.transform : (object)go.AddComponent(fieldType));
				}
				else if (fieldType.IsClass && fieldType.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(fieldType)
					&& fieldType != typeof(string) && !typeof(IEnumerable).IsAssignableFrom(fieldType)) {
					if (value == null) {
						value = Activator.CreateInstance(fieldType, true);
						field.SetValue(target, value);
					}
					var holder = new GameObject(field.Name);
					holder.transform.SetParent(under, false);
					Fill(value, holder.transform);
				}
			}
		}
	}

	/// <summary>A line for the object, then one for each component with its plain public values.</summary>
	public static void Print(GameObject go, string path)
	{
		var t = go.transform;
		EngineHost.output($"{path} active={go.activeSelf} position={t.position} euler={t.eulerAngles}");
		foreach (var component in go.GetComponents<Component>().Where(c => !(c is Transform))) {
			var values = new List<string>();
			// Stops before Component, so name, gameObject and transform are not repeated on each
			// line.
			for (var type = component.GetType(); type != typeof(Component); type = type.BaseType) {
				foreach (var member in type.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
					var text = member is FieldInfo f ? Show(() => f.GetValue(component))
						: member is PropertyInfo p && p.GetIndexParameters().Length == 0 ? Show(() => p.GetValue(component)) : null;
					if (text != null) {
						values.Add($"{member.Name}={text}");
					}
				}
			}
			EngineHost.output($"  {component.GetType().Name} {string.Join(" ", values)}");
		}
	}

	static string Show(Func<object> get)
	{
		object value;
		try {
			value = get();
		}
		catch (Exception) {
			return null;
		}
		switch (value) {
			// Object, float and string come before IConvertible, which also matches floats and
			// strings, so floats get the short form and strings their quotes.
			case Object o:
				return o == null ? "null" : o.name;
			case float f:
				// At most four decimals, trailing zeros dropped: 1.23456 prints as 1.2346, 2 as 2.
				return f.ToString("0.####", CultureInfo.InvariantCulture);
			case string s:
				return "\"" + s.Replace("\n", "\\n") + "\"";
			case bool _:
			case Enum _:
			case Vector3 _:
			case Color _:
			case IConvertible _:
				// Vector3 and Color are not IConvertible, so Convert.ToString falls back to their
				// own ToString.
				return System.Convert.ToString(value, CultureInfo.InvariantCulture);
			// Only collections with a generic interface over an engine type, such as List<Button>,
			// print; other collections are left out.
			case IEnumerable list when value.GetType().GetInterfaces().Any(i => i.IsGenericType && typeof(Object).IsAssignableFrom(i.GetGenericArguments()[0])):
				return "[" + string.Join(", ", list.Cast<Object>().Select(o => o == null ? "null" : o.name)) + "]";
			default:
				return null;
		}
	}
}
