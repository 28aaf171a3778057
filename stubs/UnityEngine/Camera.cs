// Stand-in for UnityEngine.Camera and CameraClearFlags (Unity's engine, not served by any registry):
// Unity's real projection maths, and each frame the messages a camera sends its scripts; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3
	}

	public class Camera : Behaviour
	{
		static Camera()
		{
			Engine.RenderStep += RenderAll;
		}

		// For the stand-ins that draw something of their own into a camera's picture, once it is cleared.
		internal static event Action<Camera> Drawing;

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(49f / 255f, 77f / 255f, 121f / 255f, 5f / 255f);
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }
		// The viewport, normalised to the target.
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		// The source that image effects get, kept from frame to frame as Unity's temporaries are.
		[NonSerialized]
		RenderTexture effectSource;

		// The viewport in pixels of the target texture, or of the screen.
		internal Rect pixelRect
		{
			get
			{
				bool screen = targetTexture == null;
				float w = screen ? Screen.width : targetTexture.width;
				float h = screen ? Screen.height : targetTexture.height;
				var r = rect;
				float x0 = Mathf.Clamp01(r.x);
				float y0 = Mathf.Clamp01(r.y);
				float x1 = Mathf.Clamp01(r.xMax);
				float y1 = Mathf.Clamp01(r.yMax);
				return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
			}
		}

		public int pixelWidth
		{
			get { return Mathf.RoundToInt(pixelRect.width); }
		}

		public int pixelHeight
		{
			get { return Mathf.RoundToInt(pixelRect.height); }
		}

		public float aspect
		{
			get
			{
				var r = pixelRect;
				return r.height == 0f ? 1f : r.width / r.height;
			}
		}

		// Right-handed view space: the camera looks down -z (Unity's camera looks along its +Z).
		// The transform's scale is not used.
		internal Matrix4x4 worldToCameraMatrix
		{
			get
			{
				var view = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
				view.m20 = -view.m20;
				view.m21 = -view.m21;
				view.m22 = -view.m22;
				view.m23 = -view.m23;
				return view;
			}
		}

		internal Matrix4x4 projectionMatrix
		{
			get
			{
				if (orthographic)
				{
					float h = orthographicSize;
					float w = h * aspect;
					return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
				}
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
		}

		// x and y from 0 to 1 across the viewport; z is the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var view = worldToCameraMatrix.MultiplyPoint3x4(position);
			var ndc = projectionMatrix.MultiplyPoint(view);
			return new Vector3((ndc.x + 1f) * 0.5f, (ndc.y + 1f) * 0.5f, -view.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = WorldToViewportPoint(position);
			var r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			var r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}

		// The point z in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Unproject(position, out var near, out var far);
			// Depth grows linearly along the line from the near point to the far one.
			return near + (far - near) * ((position.z - nearClipPlane) / (farClipPlane - nearClipPlane));
		}

		// From the near plane, through the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Unproject(position, out var near, out var far);
			return new Ray(near, far - near);
		}

		// The world points under a screen point on the near and far planes.
		void Unproject(Vector3 position, out Vector3 near, out Vector3 far)
		{
			var v = ScreenToViewportPoint(position);
			var clipToWorld = (projectionMatrix * worldToCameraMatrix).inverse;
			near = clipToWorld.MultiplyPoint(new Vector3(v.x * 2f - 1f, v.y * 2f - 1f, -1f));
			far = clipToWorld.MultiplyPoint(new Vector3(v.x * 2f - 1f, v.y * 2f - 1f, 1f));
		}

		static IEnumerable<Camera> Enabled()
		{
			return Engine.sceneObjects.Where(go => go.activeInHierarchy)
				.SelectMany(go => go.components).OfType<Camera>().Where(c => c.enabled && !c.destroyed);
		}

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get { return Enabled().FirstOrDefault(c => c.CompareTag("MainCamera")); }
		}

		public static Camera[] allCameras
		{
			get { return Enabled().ToArray(); }
		}

		// Renders this camera now, enabled or not.
		public void Render()
		{
			var previous = RenderTexture.active;
			var scripts = GetComponents<MonoBehaviour>().Where(mb => mb.isActiveAndEnabled).ToArray();
			var effects = scripts.Where(mb => FindImageEffect(mb.GetType()) != null).ToArray();
			foreach (var mb in scripts)
			{
				Engine.Call(mb, "OnPreRender", null);
			}
			var output = targetTexture == null ? null : targetTexture;
			var target = output;
			if (effects.Length > 0)
			{
				if (effectSource == null || effectSource.width != pixelWidth || effectSource.height != pixelHeight)
				{
					effectSource = new RenderTexture(pixelWidth, pixelHeight, 24);
				}
				target = effectSource;
			}
			RenderTexture.active = target;
			if (clearFlags == CameraClearFlags.SolidColor)
			{
				GL.Clear(true, true, backgroundColor);
			}
			Drawing?.Invoke(this);
			foreach (var mb in scripts)
			{
				Engine.Call(mb, "OnPostRender", null);
			}
			// Image effects in turn: each one's destination is the next one's source; the last one
			// writes to the camera's target texture, or to the screen (null).
			var source = target;
			for (int i = 0; i < effects.Length; i++)
			{
				var destination = i == effects.Length - 1 ? output : new RenderTexture(pixelWidth, pixelHeight, 0);
				try
				{
					FindImageEffect(effects[i].GetType()).Invoke(effects[i], new object[] { source, destination });
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
				source = destination;
			}
			RenderTexture.active = previous;
		}

		static readonly Dictionary<Type, MethodInfo> imageEffects = new Dictionary<Type, MethodInfo>();

		// A script's OnRenderImage(RenderTexture, RenderTexture), at any access, in base classes too.
		static MethodInfo FindImageEffect(Type type)
		{
			if (!imageEffects.TryGetValue(type, out var found))
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				{
					found = t.GetMethod("OnRenderImage", flags, null, new[] { typeof(RenderTexture), typeof(RenderTexture) }, null);
				}
				imageEffects[type] = found;
			}
			return found;
		}

		// Each frame, after LateUpdate: every enabled camera on an active object, by depth.
		static void RenderAll()
		{
			foreach (var camera in Enabled().OrderBy(c => c.depth).ToArray())
			{
				if (camera.isActiveAndEnabled)
				{
					camera.Render();
				}
			}
		}
	}
}
