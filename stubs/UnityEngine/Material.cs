// Stand-in for UnityEngine.Material and Shader (Unity's engine, not served by any registry): a material
// keeps the properties set on it; shaders are plain names, each with one pass, and never run.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		Shader()
		{
		}

		// Any name gives a shader, the same one each time.
		public static Shader Find(string name)
		{
			if (!found.TryGetValue(name, out var shader))
			{
				shader = found[name] = new Shader { name = name };
			}
			return shader;
		}
	}

	public class Material : Object
	{
		// Unity's shader property values by name; a texture's scale and offset are "<name>_ST".
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		// The renderer whose own copy this is (Renderer.material).
		internal Renderer owner;

		public Material(Shader shader)
		{
			name = "";
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			properties = new Dictionary<string, object>(source.properties);
		}

		internal override Object CloneAsset()
		{
			return new Material(this);
		}

		public Shader shader { get; set; }

		public Color color
		{
			get { return Get<Color>("_Color"); }
			set { properties["_Color"] = value; }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		// Without the shader's property list, a material has the properties that were set on it.
		public bool HasProperty(string propertyName)
		{
			return properties.ContainsKey(propertyName);
		}

		T Get<T>(string propertyName)
		{
			return properties.TryGetValue(propertyName, out var value) && value is T t ? t : default(T);
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			properties[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			return Get<Texture>(propertyName);
		}

		public void SetFloat(string propertyName, float value)
		{
			properties[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			return Get<float>(propertyName);
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			properties[propertyName] = vector;
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			var st = TextureST(propertyName);
			SetVector(propertyName + "_ST", new Vector4(scale.x, scale.y, st.z, st.w));
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			var st = TextureST(propertyName);
			SetVector(propertyName + "_ST", new Vector4(st.x, st.y, offset.x, offset.y));
		}

		Vector4 TextureST(string propertyName)
		{
			return properties.TryGetValue(propertyName + "_ST", out var st) ? (Vector4)st : new Vector4(1f, 1f, 0f, 0f);
		}

		public int passCount
		{
			get { return 1; }
		}

		// The material that GL draws with from now on.
		public bool SetPass(int pass)
		{
			GL.material = this;
			return true;
		}
	}
}
