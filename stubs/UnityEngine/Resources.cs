// Stand-in for UnityEngine.Resources (Unity engine) and the loader's serialized-field fill.
//
// Resources.Load(path) reads AppContext.BaseDirectory/Assets/Resources/<path>.xml.
// - A file whose root element is not <GameObject> (the data files' root is <xml>) is a TextAsset holding the file's text.
// - A file whose root is <GameObject> is a placeholder prefab in this plain form:
//
//   <GameObject name="Ground_S" layer="Ground" tag="Untagged" active="true" position="0,0,0" rotation="0,0,0" scale="1,1,1">
//     <Component type="BoxCollider" center="0,4.1,0" size="3,8.2,1" isTrigger="false" />
//     <Component type="CapsuleCollider" center="0,1,0" radius="0.5" height="2" direction="1" />
//     <Component type="Rigidbody" useGravity="false" isKinematic="true" />
//     <Component type="MeshRenderer" materials="2" />
//     <Component type="Animation">
//       <Clip name="RUN01" length="0.8" loop="true" />
//       <Clip name="ATTACK" length="0.5" />
//     </Component>
//     <Component type="ItemBehaviour" Id="3" />
//     <GameObject name="Bip01"> ... </GameObject>
//   </GameObject>
//
//   Every attribute is optional. layer is a layer name or number; position/rotation (Euler degrees)/scale are local
//   "x,y,z". A Component's type is a class name found across the loaded assemblies; its other attributes set the public
//   field or settable property of that name (numbers, true/false, enum names, "x,y,z" vectors; for a Material[]
//   property a count of blank materials). Clip: name, length in seconds, loop="true" for a looping clip.
//
// A loaded prefab is an inactive template (not in the scene, no messages) that Instantiate clones into the scene.
//
// Scene placeholders: after a scene's serialized-field fill, Assets/Resources/Scenes/<SceneName>.xml (same form, root
// <GameObject name="<SceneName>">), if present, is merged onto the scene root by name: each child <GameObject> matches
// the existing child of that name (built if absent) and is merged in turn; each <Component> is added where the object
// has none of that type. It holds only the components and children of scene objects that the code looks up.
// A missing asset is a blank one of the asked type; for the untyped Load, a missing "Sound/..." is a blank AudioClip,
// a missing "Data/..." or "Stage/..." is null, anything else a blank GameObject template. Assets are cached per path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        internal static void ClearCache()
        {
            _cache.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, null);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + (systemTypeInstance == null ? "" : systemTypeInstance.FullName);
            Object asset;
            if (!_cache.TryGetValue(key, out asset) || (object)asset == null || asset._destroyed)
            {
                asset = LoadFile(path) ?? Blank(path, systemTypeInstance);
                _cache[key] = asset;
            }
            if ((object)asset != null && systemTypeInstance != null && !systemTypeInstance.IsInstanceOfType(asset))
            {
                GameObject prefab = asset as GameObject;
                return prefab != null && typeof(Component).IsAssignableFrom(systemTypeInstance) ? prefab.GetComponent(systemTypeInstance) : null;
            }
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        private static Object LoadFile(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path + ".xml");
            if (!File.Exists(file))
            {
                return null;
            }
            string text = File.ReadAllText(file);
            XElement root = XDocument.Parse(text).Root;
            if (root.Name != "GameObject")
            {
                TextAsset textAsset = new TextAsset();
                textAsset._text = text;
                textAsset.name = Path.GetFileName(path);
                return textAsset;
            }
            GameObject prefab = Build(root, null, Path.GetFileName(path));
            foreach (Component component in prefab.GetComponentsInChildren<Component>(true))
            {
                FieldFill.Fill(component, true);
            }
            return prefab;
        }

        private static Object Blank(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == null)
            {
                if (path.StartsWith("Data/") || path.StartsWith("Stage/"))
                {
                    return null;
                }
                type = path.StartsWith("Sound/") ? typeof(AudioClip) : typeof(GameObject);
            }
            Object blank;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name, true);
                if (type != typeof(GameObject) && !type.IsAbstract && type != typeof(Transform))
                {
                    go.AddComponentQuietly(type);
                }
                blank = go;
            }
            else if (type == typeof(TextAsset) || type.IsAbstract || type == typeof(Object))
            {
                return null;
            }
            else
            {
                blank = BlankArt(type) ?? (Object)Activator.CreateInstance(type, true);
            }
            blank.name = name;
            return blank;
        }

        // A blank texture, material or sound; null for other types.
        internal static Object BlankArt(Type type)
        {
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return new Texture2D(2, 2);
            }
            if (type == typeof(Material))
            {
                return new Material();
            }
            if (type == typeof(AudioClip))
            {
                return new AudioClip();
            }
            return null;
        }

        // Merges Scenes/<root's name>.xml, if present, onto a loaded scene (see the top of this file).
        internal static void MergeScene(GameObject root)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Scenes", root.name + ".xml");
            if (File.Exists(file))
            {
                Merge(XDocument.Load(file).Root, root);
            }
        }

        private static void Merge(XElement element, GameObject go)
        {
            foreach (XElement child in element.Elements())
            {
                if (child.Name == "GameObject")
                {
                    Transform existing = go.transform.Find((string)child.Attribute("name"));
                    if (existing != null)
                    {
                        Merge(child, existing.gameObject);
                    }
                    else
                    {
                        Build(child, go.transform, "GameObject", false);
                    }
                }
                else if (child.Name == "Component")
                {
                    Type type = EngineLoop.FindType((string)child.Attribute("type"));
                    if (type == null || go.GetComponent(type) == null)
                    {
                        AddComponent(go, child);
                    }
                }
            }
        }

        private static GameObject Build(XElement element, Transform parent, string defaultName, bool template = true)
        {
            GameObject go = new GameObject((string)element.Attribute("name") ?? defaultName, template);
            string layer = (string)element.Attribute("layer");
            if (layer != null)
            {
                int number;
                go.layer = int.TryParse(layer, out number) ? number : LayerMask.NameToLayer(layer);
            }
            go.tag = (string)element.Attribute("tag") ?? go.tag;
            go._activeSelf = (string)element.Attribute("active") != "false";
            Transform t = go.transform;
            if (element.Attribute("position") != null)
            {
                t._localPosition = (Vector3)Parse((string)element.Attribute("position"), typeof(Vector3));
            }
            if (element.Attribute("rotation") != null)
            {
                t._localRotation = Quaternion.Euler((Vector3)Parse((string)element.Attribute("rotation"), typeof(Vector3)));
            }
            if (element.Attribute("scale") != null)
            {
                t._localScale = (Vector3)Parse((string)element.Attribute("scale"), typeof(Vector3));
            }
            if (parent != null)
            {
                t._parent = parent;
                parent._children.Add(t);
            }
            foreach (XElement child in element.Elements())
            {
                if (child.Name == "GameObject")
                {
                    Build(child, t, "GameObject", template);
                }
                else if (child.Name == "Component")
                {
                    AddComponent(go, child);
                }
            }
            return go;
        }

        private static void AddComponent(GameObject go, XElement element)
        {
            string typeName = (string)element.Attribute("type");
            Type type = EngineLoop.FindType(typeName);
            if (type == null)
            {
                Debug.LogWarning("Prefab " + go.name + ": no component class " + typeName);
                return;
            }
            Component component = go.AddComponentQuietly(type);
            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.Name != "type")
                {
                    SetMember(component, attribute.Name.LocalName, attribute.Value);
                }
            }
            Animation animation = component as Animation;
            foreach (XElement clipElement in element.Elements("Clip"))
            {
                AnimationClip clip = new AnimationClip();
                clip.name = (string)clipElement.Attribute("name");
                clip._length = clipElement.Attribute("length") != null ? (float)Parse((string)clipElement.Attribute("length"), typeof(float)) : 1f;
                clip.wrapMode = (string)clipElement.Attribute("loop") == "true" ? WrapMode.Loop : WrapMode.Default;
                if (animation != null)
                {
                    animation.AddClip(clip, clip.name);
                }
            }
        }

        private static void SetMember(Component component, string name, string text)
        {
            Type type = component.GetType();
            PropertyInfo property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public);
            if (property != null && property.CanWrite)
            {
                property.SetValue(component, Parse(text, property.PropertyType));
            }
            else if (field != null)
            {
                field.SetValue(component, Parse(text, field.FieldType));
            }
            else
            {
                Debug.LogWarning("Prefab " + component.name + ": " + type.Name + " has no member " + name);
            }
        }

        private static object Parse(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                string[] parts = text.Split(',');
                float[] v = new float[3];
                for (int i = 0; i < parts.Length && i < 3; i++)
                {
                    v[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
                }
                Vector3 vector = new Vector3(v[0], v[1], v[2]);
                return type == typeof(Vector3) ? (object)vector : (Vector2)vector;
            }
            if (type == typeof(Material[]))
            {
                Material[] materials = new Material[int.Parse(text, CultureInfo.InvariantCulture)];
                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i] = new Material();
                }
                return materials;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    // What Unity's loader would have wired into a scene's or a prefab's script: each public (or [SerializeField])
    // [Serializable] group left null gets an instance; each GameObject or component field left null gets a child
    // GameObject named after the field (with that component), under a child named after its group; a texture,
    // material or sound field a blank one; null arrays and lists become empty, null strings "". An existing child of
    // that name is used rather than a new one.
    internal static class FieldFill
    {
        private sealed class Holder
        {
            public Holder Parent;
            public string Name;
            public Transform Transform;
            public bool Template;

            public Transform Get()
            {
                if (Transform == null)
                {
                    Transform = Child(Parent.Get(), Name, Template).transform;
                }
                return Transform;
            }
        }

        internal static void Fill(Component component, bool template)
        {
            Holder holder = new Holder();
            holder.Transform = component.transform;
            holder.Template = template;
            FillObject(component, component.GetType(), holder, 0);
        }

        private static bool IsScriptType(Type type)
        {
            return type.Assembly != typeof(Component).Assembly;
        }

        private static void FillObject(object target, Type type, Holder holder, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && IsScriptType(t); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Cloner.IsSerialized(field))
                    {
                        FillField(target, field, holder, depth);
                    }
                }
            }
        }

        private static void FillField(object target, FieldInfo field, Holder holder, int depth)
        {
            Type type = field.FieldType;
            object value = field.GetValue(target);
            Object asObject = value as Object;
            if (type == typeof(string))
            {
                if (value == null)
                {
                    field.SetValue(target, "");
                }
            }
            else if (type.IsArray)
            {
                if (value == null)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (value == null)
                {
                    field.SetValue(target, Activator.CreateInstance(type));
                }
            }
            else if (type == typeof(GameObject))
            {
                if (asObject == null)
                {
                    field.SetValue(target, Child(holder.Get(), field.Name, holder.Template));
                }
            }
            else if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
            {
                Object art = asObject == null ? Resources.BlankArt(type) : null;
                if (art != null)
                {
                    art.name = field.Name;
                    field.SetValue(target, art);
                }
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                if (asObject == null && !type.IsAbstract)
                {
                    GameObject go = Child(holder.Get(), field.Name, holder.Template);
                    Component component = go.GetComponent(type);
                    if (component == null)
                    {
                        component = go.AddComponentQuietly(type);
                        if (IsScriptType(type) && depth < 4)
                        {
                            Holder own = new Holder();
                            own.Transform = go.transform;
                            own.Template = holder.Template;
                            FillObject(component, type, own, depth + 1);
                        }
                    }
                    field.SetValue(target, component);
                }
            }
            else if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && IsScriptType(type)
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                && depth < 4)
            {
                if (value == null)
                {
                    value = Activator.CreateInstance(type, true);
                    field.SetValue(target, value);
                }
                Holder group = new Holder();
                group.Parent = holder;
                group.Name = field.Name;
                group.Template = holder.Template;
                FillObject(value, type, group, depth + 1);
            }
        }

        // The child of that name, or a new blank one.
        private static GameObject Child(Transform parent, string name, bool template)
        {
            Transform existing = parent.Find(name);
            if (existing != null)
            {
                return existing.gameObject;
            }
            GameObject go = new GameObject(name, template);
            go._layer = parent.gameObject._layer;
            go.transform._parent = parent;
            parent._children.Add(go.transform);
            return go;
        }
    }
}
