// Stand-in for the Unity engine: Object.Instantiate, a deep copy of serialized state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Copies game object hierarchies (or single assets). Scripts get fresh instances (field initialisers run) and their
	/// serialized fields copied: public or [SerializeField], not static, readonly, const or [NonSerialized]; arrays, lists
	/// and [Serializable] classes are copied deeply; references to objects inside the copied hierarchy point at the copies.
	/// Engine components (types of this assembly) have all their fields copied.
	/// </summary>
	internal sealed class Cloner
	{
		static readonly Assembly engineAssembly = typeof(Object).Assembly;

		/// <summary>Source object to copy, for objects of the hierarchy and plain values already copied.</summary>
		readonly Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			var cloner = new Cloner();
			GameObject sourceRoot = original as GameObject;
			if (ReferenceEquals(sourceRoot, null) && original is Component)
			{
				sourceRoot = ((Component)original).gameObjectRef;
			}
			if (ReferenceEquals(sourceRoot, null))
			{
				return cloner.CloneAsset(original);
			}

			GameObject copyRoot = cloner.CopyHierarchy(sourceRoot);
			copyRoot.name = sourceRoot.name + "(Clone)";
			Transform t = copyRoot.transformRef;
			Transform source = sourceRoot.transformRef;
			if (!ReferenceEquals(source.parentRef, null))
			{
				// The copy is a root that starts where the original is in the world.
				t.localScale = source.lossyScale;
				t.rotation = source.rotation;
				t.position = source.position;
			}
			if (position.HasValue)
			{
				t.position = position.Value;
			}
			if (rotation.HasValue)
			{
				t.rotation = rotation.Value;
			}
			copyRoot.activeSelfValue = sourceRoot.activeSelfValue;
			Lifecycle.Refresh(copyRoot);
			return (Object)cloner.copies[original];
		}

		/// <summary>Creates the copies (inactive, without messages), then copies the state once every object is mapped.</summary>
		GameObject CopyHierarchy(GameObject sourceRoot)
		{
			var pairs = new List<KeyValuePair<GameObject, GameObject>>();
			GameObject copyRoot = CreateCopies(sourceRoot, null, pairs);
			foreach (KeyValuePair<GameObject, GameObject> pair in pairs)
			{
				GameObject source = pair.Key;
				GameObject copy = pair.Value;
				copy.tag = source.tag;
				copy.layer = source.layer;
				foreach (Component c in source.components)
				{
					CopyComponent(c, (Component)copies[c]);
				}
			}
			return copyRoot;
		}

		GameObject CreateCopies(GameObject source, Transform parent, List<KeyValuePair<GameObject, GameObject>> pairs)
		{
			var copy = new GameObject(source.name, source.transformRef is RectTransform);
			copy.activeSelfValue = false;
			copies[source] = copy;
			copies[source.transformRef] = copy.transformRef;
			if (!ReferenceEquals(parent, null))
			{
				Lifecycle.roots.Remove(copy.transformRef);
				copy.transformRef.parentRef = parent;
				parent.children.Add(copy.transformRef);
				copy.activeSelfValue = source.activeSelfValue;
			}
			foreach (Component c in source.components)
			{
				if (c is Transform)
				{
					continue;
				}
				copies[c] = Lifecycle.CreateComponent(copy, c.GetType());
			}
			pairs.Add(new KeyValuePair<GameObject, GameObject>(source, copy));
			foreach (Transform child in source.transformRef.children)
			{
				CreateCopies(child.gameObjectRef, copy.transformRef, pairs);
			}
			return copy;
		}

		void CopyComponent(Component source, Component copy)
		{
			var transform = source as Transform;
			if (!ReferenceEquals(transform, null))
			{
				var transformCopy = (Transform)copy;
				transformCopy.localPositionValue = transform.localPositionValue;
				transformCopy.localRotationValue = transform.localRotationValue;
				transformCopy.localScaleValue = transform.localScaleValue;
			}
			var behaviour = source as Behaviour;
			if (!ReferenceEquals(behaviour, null))
			{
				((Behaviour)copy).enabledValue = behaviour.enabledValue;
			}
			CopyFields(source, copy, source.GetType());
		}

		Object CloneAsset(Object original)
		{
			var copy = (Object)CreateInstance(original.GetType());
			copy.AssignNewInstanceId();
			copies[original] = copy;
			CopyFields(original, copy, original.GetType());
			copy.name = original.name + "(Clone)";
			if (copy is ScriptableObject)
			{
				Lifecycle.Send(copy, "Awake");
				Lifecycle.Send(copy, "OnEnable");
			}
			return copy;
		}

		/// <summary>Copies the fields declared from type up to (not including) the engine's core classes.</summary>
		void CopyFields(object source, object copy, Type type)
		{
			for (Type t = type; t != null && !IsCoreType(t); t = t.BaseType)
			{
				CopyDeclaredFields(source, copy, t, t.Assembly != engineAssembly);
			}
		}

		/// <summary>
		/// Copies the fields that type declares. [NonSerialized] fields and delegates keep the copy's own value; in
		/// scripts (serializedOnly) so do fields that Unity does not serialize.
		/// </summary>
		void CopyDeclaredFields(object source, object copy, Type type, bool serializedOnly)
		{
			foreach (FieldInfo f in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType))
				{
					continue;
				}
				if (serializedOnly && (f.IsInitOnly || !IsSerialized(f)))
				{
					continue;
				}
				f.SetValue(copy, CopyValue(f.GetValue(source), serializedOnly));
			}
		}

		static bool IsCoreType(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(GameObject) || t == typeof(Transform);
		}

		/// <summary>Unity's rule: public or [SerializeField], not static or [NonSerialized], of a type Unity serializes.</summary>
		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute), false))
			{
				return false;
			}
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
			{
				return false;
			}
			return IsSerializableType(f.FieldType);
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableType(t.GetGenericArguments()[0]);
			}
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsInterface || t.IsAbstract || t.IsGenericType)
			{
				return false;
			}
			return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Assembly == engineAssembly);
		}

		/// <summary>
		/// Copies one value: objects map to their copies (or stay shared); arrays, lists, dictionaries and plain
		/// classes or structs are copied.
		/// </summary>
		object CopyValue(object value, bool serializedOnly)
		{
			if (value == null || value is string || value is Type || value is Delegate || value.GetType().IsPrimitive || value.GetType().IsEnum)
			{
				return value;
			}
			var obj = value as Object;
			if (!ReferenceEquals(obj, null))
			{
				object mapped;
				return copies.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type type = value.GetType();
			if (type.IsValueType)
			{
				if (type.Assembly == engineAssembly || !HasReferences(type))
				{
					return value;
				}
				object boxed = RuntimeHelpers.GetUninitializedObject(type);
				CopyPlainFields(value, boxed, type, serializedOnly);
				return boxed;
			}
			object existing;
			if (copies.TryGetValue(value, out existing))
			{
				return existing;
			}
			var array = value as Array;
			if (array != null)
			{
				Array arrayCopy = (Array)array.Clone();
				copies[value] = arrayCopy;
				if (array.Rank == 1)
				{
					for (int i = 0; i < array.Length; i++)
					{
						arrayCopy.SetValue(CopyValue(array.GetValue(i), serializedOnly), i);
					}
				}
				return arrayCopy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)value;
				var listCopy = (IList)Activator.CreateInstance(type);
				copies[value] = listCopy;
				foreach (object item in list)
				{
					listCopy.Add(CopyValue(item, serializedOnly));
				}
				return listCopy;
			}
			var dictionary = value as IDictionary;
			if (dictionary != null && type.GetConstructor(Type.EmptyTypes) != null)
			{
				var dictionaryCopy = (IDictionary)Activator.CreateInstance(type);
				copies[value] = dictionaryCopy;
				foreach (DictionaryEntry entry in dictionary)
				{
					dictionaryCopy[CopyValue(entry.Key, serializedOnly)] = CopyValue(entry.Value, serializedOnly);
				}
				return dictionaryCopy;
			}
			object plain = CreateInstance(type);
			copies[value] = plain;
			CopyPlainFields(value, plain, type, serializedOnly);
			return plain;
		}

		/// <summary>A new instance through the parameterless constructor if there is one (so initialisers run).</summary>
		static object CreateInstance(Type type)
		{
			bool hasDefaultConstructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			return hasDefaultConstructor ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
		}

		void CopyPlainFields(object source, object copy, Type type, bool serializedOnly)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				CopyDeclaredFields(source, copy, t, serializedOnly && t.Assembly != engineAssembly);
			}
		}

		static bool HasReferences(Type valueType)
		{
			foreach (FieldInfo f in valueType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum)
				{
					return true;
				}
			}
			return false;
		}
	}
}
